// Oil puddle (the oil item's, PoolManager.oil), like Glue: a cop that drives in slides.
using UnityEngine;

public class Oil : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		// Every layer 10 object entering is expected to have CopAI.
		if ( other.gameObject.layer == 10 ) {
			other.gameObject.GetComponent<CopAI>().Sladitus();
		}
	}
}
