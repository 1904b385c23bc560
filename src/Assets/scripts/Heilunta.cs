/*
 * Wobbles the object when layer 9 or 10 enters its trigger. Aktivoi tilts the rotation and arms a
 * timer. While active, Update eases the rotation back to startRot and snaps it there once the
 * timer runs out.
 */
using UnityEngine;

public class Heilunta : MonoBehaviour {
	private bool active;
	private float timer;
	
	private Quaternion startRot;
	private int angle = 20;
	private float speed = 4f;	
	
	void Start() {
		startRot = transform.rotation;
	}
	
	void Update() {
		if ( active ) {
			if ( Time.time > timer ) {
				Reset();
			}
			transform.rotation = Quaternion.Lerp( transform.rotation, startRot, Time.deltaTime*speed);
		}
	}
	
	public void Aktivoi(float duration) {
		int r = 1;
		int r2 = -1;
		if ( Random.value < 0.5f ) r = -1;
		if ( Random.value < 0.5f ) r2 = 1;
		
		// Tilts 20° about forward, then about right, with randomly chosen signs so each wobble
		// differs.
		transform.Rotate( r2 * Vector3.forward * angle);
		transform.Rotate( r2 * Vector3.right * angle *r);
		active = true;
		timer = Time.time + duration;
	}
	
	void Reset() {
		transform.rotation = startRot;
		active = false;
	}
	
	void OnTriggerEnter(Collider other) {
		// Triggers are ignored while a wobble runs, so overlapping contacts do not stack tilts.
		if ( active ) {
			return;
		}
		if ( other.gameObject.layer == 9 || other.gameObject.layer == 10 ) {			
			Aktivoi(0.36f);
		}
	}
}
