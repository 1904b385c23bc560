/*
 * Asks FireManager to set on fire any collider that enters this trigger.
 */
using UnityEngine;

public class Flamer : MonoBehaviour {

	private void Start () {

	}

	private void OnTriggerEnter (Collider other) {
		FireManager.Instance.SetObjectAfire(other.gameObject);
	}
	
}
