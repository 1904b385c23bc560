/*
 * Makes the object flicker and sets it to layer 15 for a set duration when enabled, then shows it
 * steadily and returns it to layer 10; while shrunken it stays visible and does not blink.
 */
using UnityEngine;
 
public class Ghosting : MonoBehaviour {
	public Renderer[] visibleMeshes;
	public MyCollision myCol;
	public float duration = 2f;
	
	private float setBlinkRate = 0.12f;
	private float blinkRate = 0.12f;
	private float lastBlink;
	private bool renderOn = true;
	private bool blinkDisabled;

	private float durationEndsAt = 2f;


	void Update()
	{
		if ( myCol.isShrunken() ) {
			blinkDisabled = true;
			Blink(true);
			enabled = false;
		} else {
			if(blinkDisabled) {//only turn back on
				if(renderOn==false) {
					Blink(true);
				}
				return;
			}

			// Visible phases last 0.12 s and hidden phases 0.06 s, because Blink halves the rate
			// when hiding.
			if ( Time.time > blinkRate + lastBlink ) {
				if( renderOn ) {
					Blink(false);
				} else {
					Blink(true);
				}
				lastBlink = Time.time;
			}
		}
	}
    
    void OnEnable() {
		if ( myCol.isShrunken() ) {
			blinkDisabled = true;
			Blink(true);
		} else {
			// Clears any pending Release so re-enabling restarts the full duration.
			CancelInvoke(); 
			blinkDisabled = false;
			gameObject.layer = 15;
			Blink (true);
			durationEndsAt = Time.time + duration;
			Invoke ("Release", duration);
		}
    }
    
    private void Release() {
		blinkDisabled = true;
		Blink (true);
        // A shrunken object keeps layer 15.
        if( !myCol.isShrunken() ) gameObject.layer = 10;
    }
   
	private void Blink( bool state ) {
	    for ( var i = 0; i < visibleMeshes.Length; i++ ) {
	    	if ( visibleMeshes[i]!=null )
	    		visibleMeshes[i].enabled = state;
	    }
		renderOn = state;
		if ( renderOn ) blinkRate = setBlinkRate;
		else blinkRate = setBlinkRate / 2f;
	}
}
