/*
 * Tweens the object along one local axis toward targetCoordinate without keeping a reference to
 * the tween. When the tween completes, it spawns endParticle at the object's world position and
 * shakes the camera through GameManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AnimMoverWEnd : MonoBehaviour {
	public enum MovementAxis {X,Y,Z};
	public Ease myEase;
	public LoopType myLoop;
	public MovementAxis chosenAxis;
	public float targetCoordinate;

	public GameObject endParticle;

	public float duration = 8f;

	public bool randomSeed = true;
	
	
	public int loopCount = -1;
	
	
	// Use this for initialization
	void Awake () {

		if(randomSeed){
			float rangeDiff = duration*0.04f; 
			
			// Applies the same ±4% jitter, so 8 s becomes anything from 7.68 to 8.32 s.
			duration=duration+UnityEngine.Random.Range(-rangeDiff,rangeDiff);
		}
	}

	// Use this for initialization
	void Start () {
		
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

		switch(chosenAxis){
			case MovementAxis.X:
				// With the default loopCount of -1 the tween never completes, so AnimationDone
				// only runs when loopCount is finite.
				transform.DOLocalMoveX(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(AnimationDone);
			break;
			case MovementAxis.Y:
				transform.DOLocalMoveY(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(AnimationDone);
			break;
			case MovementAxis.Z:
				transform.DOLocalMoveZ(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(AnimationDone);
			break;
		}
	}

	private void AnimationDone(){
		
		Debug.Log("AnimationDone");
		if(endParticle){
			// The particle is spawned with no rotation and no parent.
			Instantiate(endParticle,transform.position,Quaternion.identity);
		}

		
		GameManager.Instance.cameraShake.ShakeMe(0.74f,0.3f);
	}




}
