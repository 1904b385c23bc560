using UnityEngine;

public class Glue : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if ( other.gameObject.layer == 10 ) {
			// Assumes any layer-10 object has a CopAI component.
			other.gameObject.GetComponent<CopAI>().Hidaste();
		}
	}
}
