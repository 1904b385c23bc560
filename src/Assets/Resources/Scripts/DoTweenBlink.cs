/*
 * Tweens startValue from 1 to 3 forever and switches the renderer on or off as the value nears
 * either end, which makes it blink.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenBlink : MonoBehaviour {
	public float duration = 1.0f;
	float initValue = 1.0f;
	float startValue = 1.0f;
	float endValue = 3.0f;
    public float treshold = 0.1f;
	public Ease myEase;
    public LoopType myLoop;
	private bool reachedEnd;
    public bool negative;

    public Renderer rendi;

	void Start () {
        // Keeps treshold between 0.1 and 0.1 less than duration.
        if (treshold < 0.1f) {
            treshold = 0.1f;
            }
        else if (treshold >= duration) {
            treshold = duration - 0.1f;
            }
		initValue = startValue;
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		DOTween.To(()=> startValue, x=> startValue = x, endValue, duration).SetEase(myEase).SetLoops(-1, myLoop);

		}
	
	void Update () {
		// This works as hysteresis: the state flips on near 3 and off near 1, and holds in
		// between. The renderer shows when reachedEnd equals negative.
		if ( startValue > endValue - treshold ) {
			reachedEnd = true;
			}
		else if ( startValue < initValue + treshold ) {
			reachedEnd = false;
			}
        rendi.enabled = reachedEnd == negative;
		}
	}
