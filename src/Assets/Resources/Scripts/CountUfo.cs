/*
 * Reports a UFO crash to any existing game manager whenever the object is disabled.
 */
using UnityEngine;

public class CountUfo : MonoBehaviour {
	void OnDisable () {
	    if ( GameManager.Instance != null ) {
            GameManager.Instance.UfoCrash();
	        }
	    }
	}
