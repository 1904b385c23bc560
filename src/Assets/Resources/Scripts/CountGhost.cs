/*
 * Reports one ghost birth to the game manager when the object starts.
 */
using UnityEngine;

public class CountGhost : MonoBehaviour {
	void Start () {
	    GameManager.Instance.GhostBirth();
	    }
	}
