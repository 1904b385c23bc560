/*
 * Unless manualTrigger is set, hides the object after delay seconds each time it is enabled; it is
 * deactivated, not destroyed.
 */
using UnityEngine;

public class DestroyDelayCS : MonoBehaviour {
    public bool manualTrigger;
    public bool randomize;
    public float delay = 3.0f;

	void OnEnable () {
        if ( manualTrigger ) {
            return;
            }
        float wait = delay;
        if ( randomize ) {
            // Randomizing varies the delay by up to a fifth either way, so 3 seconds becomes 2.4
            // to 3.6.
            wait = delay + Random.Range(-delay / 5.0f, delay / 5.0f);
            }
	    Invoke("Perform", wait);
		}

    void OnDisable () {
        // Disabling the object first cancels the pending Perform call.
        CancelInvoke();
        }

    void Perform () {
        gameObject.SetActive(false);
        }
	}
