/*
 * Deactivates the object once it falls below a height of -2. Enabling resets fallen, so a
 * reactivated object is watched again.
 */
using UnityEngine;

public class DestroyFallen : MonoBehaviour {
	Transform myTransform;
	
	void OnEnable () {
		fallen = false;
		myTransform = GetComponent<Transform>();
		}
	
	private bool fallen;
	// Update is called once per frame
	void Update () {
		if ( fallen ) {
			return;
			}
		if ( myTransform.position.y < -2.0f ) {
			Remove();
			}
		}
	
	void Remove () {
		fallen = true;
		gameObject.SetActive(false);
		}
	}
