/*
 * Moves this object's local position along one axis toward targetCoordinate with a DOTween tween
 * built in Start, after Awake may jitter the duration. Play, PlayBackwards, Pause, Rewind and Kill
 * all drive that stored tween, so they need Start to have run first. When the tween completes,
 * LoopDone can rewind it, destroy the object, or both.
 */
using UnityEngine;
using DG.Tweening;

public class AnimMover : MonoBehaviour {
	public MovementAxis chosenAxis = MovementAxis.X; 
	public Ease myEase;
	public LoopType myLoop = LoopType.Restart;
	
	public float targetCoordinate;

	public bool rewindWhenDone;
	public bool destroyWhenDone;
	
	public float duration = 8.0f;
	public bool randomSeed = true;

	DG.Tweening.Tween myTween;
	public int loopCount = -1;
	
	public bool autoKill = true;

	public enum MovementAxis 
	{   
	 X,
	 Y,
	 Z
	} 
	
void Awake()
{
 if (randomSeed)
 {
  // The jitter is up to 4% either way: a duration of 8 gives rand 0.32, so the tween lasts between
  // 7.68 and 8.32 seconds.
  float rand = duration * 0.04f;
  duration = duration + Random.Range(-rand, rand);
 }
}

void Start () {
 DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
 CreateTween();
}

private void CreateTween()
{
  switch (chosenAxis) {
	case MovementAxis.X: 
	  // With the default loopCount of -1 the tween loops forever and never completes, so LoopDone
	  // runs only when a finite count is set.
	  myTween = transform.DOLocalMoveX(targetCoordinate, duration).SetEase(myEase).SetLoops(loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);
	break;
	
	case MovementAxis.Y: 
	   myTween = transform.DOLocalMoveY(targetCoordinate, duration).SetEase(myEase).SetLoops(loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);  
	break;
	
	case MovementAxis.Z: 
	    myTween = transform.DOLocalMoveZ(targetCoordinate, duration).SetEase(myEase).SetLoops(loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill);
	break;
  } //switch
}

private void LoopDone()
{
 if (rewindWhenDone)
 {
 Rewind();
 }//
 
 if (destroyWhenDone)
 {
   Destroy(gameObject);
 }
}//done

public void Kill()
{
 myTween.Kill(false);
}

public void Play()
{
 myTween.PlayForward();
}

public void PlayBackwards()
{
 myTween.PlayBackwards();
}

public void Pause()
{
 myTween.Pause();
}

public void Rewind()
{
myTween.Rewind(true);

}//rewind

}//class
