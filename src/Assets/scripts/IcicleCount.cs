/*
 * Each time this object is disabled, it tells the game manager an icicle was survived.
 */
using UnityEngine;

public class IcicleCount : MonoBehaviour {
	void OnDisable() {
		GameManager.Instance.IcicleSurvived();
	}
}
