/*
 * Starts one DOTween local rotation toward the x, y, z angles, looping loopCount times, with its
 * duration jittered in Awake so copies fall out of step.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AnimRotator : MonoBehaviour {
	public Ease myEase;
	public LoopType myLoop;

	public float x;
	public float y;
	public float z;

	public bool doPaused;

	public bool doOnEnable;

	public float duration = 5f;

	public bool randomSeed = true;

	public int loopCount = -1;
	
	// Use this for initialization
	void Awake () {

		if(randomSeed){
			float rangeDiff;
			
			rangeDiff = duration*0.04f; 
			
			// Example: duration 5 gives rangeDiff 0.2, so the result lies between 4.8 and 5.2.
			duration=duration+UnityEngine.Random.Range(-rangeDiff,rangeDiff);
		}
	}

	public void Randomize(float seed){
		// Only non-zero axes are shifted, and only a call made before Start changes the tween.
		if(x!=0f) x+=seed;
		if(y!=0f) y+=seed;
		if(z!=0f) z+=seed;
	}

	// Use this for initialization
	void Start () {
		
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);
		// SetUpdate(doPaused) set to true makes the tween ignore Time.timeScale.
		transform.DOLocalRotate(new Vector3(x,y,z),duration,RotateMode.Fast).SetEase(myEase).SetLoops(loopCount,myLoop).SetUpdate(doPaused);
	}
		
}
