/*
 * Start builds a scale tween toward skaalaus but leaves it paused, so nothing moves until Play or
 * PlayBackwards is called. When the tween completes, it can rewind and destroy the object.
 */
using UnityEngine;
using DG.Tweening;

public class AnimScaleManual : MonoBehaviour {
	public Ease myEase;
	public LoopType myLoop;

	public float duration = 2.0f;

	public float skaalaus = 1.2f;
	public int loopCount = -1;

	public bool rewindWhenDone;
	public bool destroyWhenDone;
	public bool autoKill = true;

	
	private Tween myTween;
	
	// Use this for initialization
	void Start () {
		
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

		CreateTween();
	}
	
	private void CreateTween () {
		
		// The tween ignores timeScale. With loopCount -1 LoopDone never fires, so rewindWhenDone
		// and destroyWhenDone need a finite count.
		myTween=transform.DOScale(skaalaus,duration).SetEase(myEase).SetLoops(loopCount,myLoop).OnComplete(LoopDone).SetAutoKill(autoKill).SetUpdate(true).Pause();

	}
	
	private void LoopDone(){
		if(rewindWhenDone){
			Rewind();
		}
		if(destroyWhenDone){
			Destroy(gameObject);
		}
	}
	
	public void Kill(){
		myTween.Kill(false);
	}
	
	public void Play(){
		myTween.PlayForward();
	}

	public void PlayBackwards(){
		myTween.PlayBackwards();
	}
	
	public void Pause(){
		myTween.Pause();
	}
	
	public void Rewind (){
		myTween.Rewind(true);
	}
}
