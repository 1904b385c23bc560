/*
 * Destroys its object after delay seconds of real time, so it still expires while the time scale
 * is zero.
 */
using UnityEngine;

public class DestroyDelayPaused : MonoBehaviour {
    public float delay = 0.8f;
    float destroyAt = 0.8f;
    
	void Awake () {
        destroyAt = Time.realtimeSinceStartup + delay;
		}
	
	void Update () {
		if ( Time.realtimeSinceStartup >= destroyAt ) {
			Destroy(gameObject);
			}
		}
	}
