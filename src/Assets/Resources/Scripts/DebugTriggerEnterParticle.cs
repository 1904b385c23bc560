/*
 * Spawns the prefab at the position of any layer 9 or 10 collider entering this trigger.
 */
using UnityEngine;

public class DebugTriggerEnterParticle : MonoBehaviour {
	public GameObject prefab;
	
	void OnTriggerEnter ( Collider other ) {
        if (other.gameObject.layer == 10 || other.gameObject.layer == 9) {
            Instantiate(prefab, other.transform.position, Quaternion.identity);
            }
		}
	}
