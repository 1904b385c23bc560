/*
 * Moves the object's transform along one local axis toward targetCoordinate with a DOTween tween.
 * Awake jitters the duration and Start builds the tween once. Kill, Play, Pause and Rewind then
 * act on that stored tween, so they depend on Start having run.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AnimMoverV2 : MonoBehaviour {
	public enum MovementAxis {X,Y,Z};
	public Ease myEase;
	public LoopType myLoop;
	public MovementAxis chosenAxis;
	public float targetCoordinate;

	public float duration = 8f;

	public bool randomSeed = true;
	
	public bool autoKill = true;

	private Tween myTween;

	public int loopCount = -1;

	
	// Use this for initialization
	void Awake () {

		if(randomSeed){
			float rangeDiff;
			
			// The jitter is ±4% of duration. For 8 s the offset lies within ±0.32, giving 7.68 to
			// 8.32 s, so identical movers drift apart.
			rangeDiff = duration*0.04f; 
			
			duration=duration+UnityEngine.Random.Range(-rangeDiff,rangeDiff);
		}
	}

	// Use this for initialization
	void Start () {
		
		// Turns recycling off and safe mode on, and logs only errors.
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

		CreateTween();


	}
	
	private void CreateTween () {

		// With loopCount -1 the loops repeat indefinitely, so LoopDone never runs.
		switch(chosenAxis){
			case MovementAxis.X:
				myTween=transform.DOLocalMoveX(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);
			break;
			case MovementAxis.Y:
				myTween=transform.DOLocalMoveY(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);
			break;
			case MovementAxis.Z:
				myTween=transform.DOLocalMoveZ(targetCoordinate,duration,false).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);
			break;
		}
	}

	void Dev(){
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			Pause();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			Play();
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			Rewind();
		}
	}

	private void LoopDone(){
		Debug.Log("anim loop done");
	}

	public void Kill(){
		// Passing false stops the tween without jumping it to its end value.
		myTween.Kill(false);
	}

	public void Play(){
		myTween.Play();
	}

	public void Pause(){
		myTween.Pause();
	}

	public void Rewind (){
		myTween.Rewind(true);
	}



}
