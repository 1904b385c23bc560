/*
 * Loops a uniform scale to skaalaus indefinitely, updating independently of Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class AnimScale : MonoBehaviour {
	public Ease myEase;
	public LoopType myLoop;

	public float duration = 2.0f;

	public float skaalaus = 1.2f;


	
	// Use this for initialization
	void Start () {
		
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);
		transform.DOScale(skaalaus,duration).SetEase(myEase).SetLoops(-1,myLoop).SetUpdate(true);
	}
		
}
