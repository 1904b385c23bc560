/*
 * Logs a secret-achievement message the first time a layer-9 collider enters this trigger, and
 * ignores every later entry.
 */
using UnityEngine;

public class DebugAchievement : MonoBehaviour {
    string nimi = "bear statue";
    private bool allDone;

	void OnTriggerEnter ( Collider other ) {
        if (allDone) {
            return;
            }
	    if (other.gameObject.layer == 9) {
	        allDone = true;
	        MyDebug.Log("<color=#00FF33>SECRET ACHIEVEMENT: </color>" + nimi);
	        }
		}
	}
