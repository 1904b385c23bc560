/*
 * Blinks an Image by tweening a private value from 1 to 3 in an endless loop and switching the
 * Image whenever the value comes near either end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DoTweenImageBlink : MonoBehaviour {
	public Ease myEase;
	public LoopType myLoop;

	public Image rendi;

	bool reachedEnd;
	public bool negative;

	private float initValue=1f;
	private float startValue=1f;
	private float endValue=3f;
	public float duration = 1.0f;
	public float treshold=0.1f;
	
	// Use this for initialization
	void Start () {

		// Keeps treshold between 0.1 and 1.9 for the 1 to 3 range, so the two switch points never
		// cross.
		if(treshold<0.1f){
			treshold=0.1f;
		} else if(treshold>=endValue-startValue){
			treshold=endValue-startValue-0.1f;
		}
		initValue=startValue;

		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);

		// Runs on unscaled time and is linked to the GameObject, so the tween ends with it.
		DOTween.To( ()=> startValue , x=> startValue=x, endValue, duration).SetEase(myEase).SetLoops(-1,myLoop).SetUpdate(true).SetLink(gameObject);
	}

	void Update () {

		// With treshold 0.1 the state turns on above 2.9 and off below 1.1, and holds in between.
		if(startValue>endValue-treshold){
			reachedEnd = true;
		} else if(startValue<initValue+treshold){
			reachedEnd = false;
		}

		// negative picks which half of the cycle shows the Image.
		rendi.enabled = reachedEnd==negative;


	}
		
}
