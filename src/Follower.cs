/*
 * Moves this object to one unit above a target, snapping or easing toward it. DelayStart snaps to
 * the target once one is set. LateUpdate then stays locked until ReleaseMovement is called, and
 * follows afterwards.
 */
using UnityEngine;
using System.Collections;

public class Follower : MonoBehaviour {

	public Transform target;
	private Vector3 targetPrevPos;
	public bool smooth;
	public float smoothSpeed = 3.5f;
	private Vector3 dir;
	private Vector3 wantedPos;
	private bool useFixedUpdate;
	public Camera myCamera;
	private bool movementLock = true;

	private void Start () {
		StartCoroutine("DelayStart");
	}

	public void SetTarget(Transform tgt){
		MyDebug.Log("setting target to: " + tgt);
		target = tgt;
	}

	IEnumerator DelayStart () {
		// Polls each frame until SetTarget or the Inspector supplies a target.
		while(target == null){
			yield return null;
		}
		if(target != null){
			wantedPos = target.position;
			transform.position = wantedPos;
		}
	}

	public void ReleaseMovement(){
		movementLock = false;
	}

	/// <summary>
	/// LateUpdate runs after the target has moved in Update, which avoids a one-frame lag.
	/// </summary>
	private void LateUpdate () {
		if(movementLock){
			return;
		}
		if(!target){
			MyDebug.Log("target missing");
			// Without a target, the object tagged "Player" is used.
			target = GameObject.FindWithTag("Player").transform;
		}
		wantedPos = target.position + Vector3.up;
		if(!smooth){
			transform.position = wantedPos;
		} else {
			// With smoothSpeed 3.5 and a deltaTime of 0.02, each frame closes 7% of the remaining
			// gap.
			transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime*smoothSpeed);
		}
		targetPrevPos = target.position;
	}

}
