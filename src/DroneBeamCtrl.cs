/*
 * Runs a drone that, every two seconds, picks a random object tagged "Enemy" from a ground-level
 * sphere below it and beams it up. BeamTargetUp drives the cycle: FindTarget chooses the target
 * and SetTarget switches the drone's renderers on or off to match. The drone then jumps above the
 * target and calls BeamMeUp on it. The inProgress flag, cleared by Ready 0.9 seconds later, stops
 * a new cycle from starting while one is running. Reset deactivates the drone, and OnDisable parks
 * it at the home object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroneBeamCtrl : MonoBehaviour {

	private float friction = 0.87f;
	private float speed = 3.9f;
	private float maxDist = 8f;

	private float offsetRight = 4f;
	private float offsetForward = 4f;
	private float height = 9f;

	public Transform target;
	private Vector3 prevPos;
	private Vector3 velo;
	private Vector3 curVel;
	private Vector3 targetDir;

	private float lastShot;
	private float fireRate = 0.15f;
	private float shootDist = 18f;
	private float dist;
	private Vector3 aim;
	private float unsharpFactor = 0.2f;
	public AudioSource myAudio;

	private GameObject home;
	public Renderer droneValo;
	public Renderer myBeamLight;

	private int bulletsHitTarget;
	private bool magazineEmpty;
	private int killCap = 6;

	private bool inProgress;

	private void Awake () {
		// The home object is only a parking point; OnDisable moves the drone there whenever it is
		// deactivated.
		home = new GameObject("beamDrone_home");
		home.transform.position = Vector3.up * 50 + Vector3.forward * 90;
		if(droneValo != null){
			droneValo.enabled = false;
		}
		if(myBeamLight != null){
			myBeamLight.enabled = false;
		}
	}

	private void Start () {
		height += Random.Range(0f, 3f);
		InvokeRepeating("BeamTargetUp", 2.0f, 2.0f);
	}

	private void BeamTargetUp () {
		// A cycle is still inside its 0.9 second window, so this call is skipped and the next
		// repeat tries again.
		if(inProgress){
			return;
		}
		FindTarget(shootDist);
		if(target != null){
			inProgress = true;
			Vector3 temp = target.position;
			// Only x and z are copied from the target, so the drone keeps its own altitude and
			// ends up directly above it.
			temp.y = transform.position.y;
			transform.position = temp;
			Debug.Log("target: " + target.gameObject.name);
			// The target must carry a BeamUp component, because its result is used without a null
			// check.
			target.gameObject.GetComponent<BeamUp>().BeamMeUp();
			target = null;
			Invoke("Ready", 0.9f);
		}
	}

	private void Ready () {
		inProgress = false;
	}

	private void Update () {
		if(!GameManager.Instance.isGameStarted() && !GameManager.Instance.isGameOver()){
			return;
		}
	}

	private void FindTarget (float radius) {
		Vector3 searchPoint = transform.position;
		// Dropping y to zero centres the 18-unit search sphere on the ground beneath the drone,
		// whatever its altitude.
		searchPoint.y = 0f;

		Collider[] hitColliders = Physics.OverlapSphere(searchPoint, radius);
		List<Transform> tempEnemyContainer = new List<Transform>();
		for(int i = 0; i < hitColliders.Length; i++){
			// An enemy with several colliders is added only once, so every enemy has the same
			// chance of being picked.
			if(hitColliders[i].gameObject.tag == "Enemy" && !tempEnemyContainer.Contains(hitColliders[i].transform)){
				tempEnemyContainer.Add(hitColliders[i].transform);
			}
		}
		if(tempEnemyContainer.Count > 0){
			// The integer Random.Range excludes its upper bound, so with 3 candidates the index is
			// 0, 1 or 2.
			SetTarget(tempEnemyContainer[Random.Range(0, tempEnemyContainer.Count)]);
		} else {
			SetTarget(null);
		}
	}

	public void SetTarget(Transform myNewTarget){
		target = myNewTarget;
		if(target != null){
			if(droneValo != null){
				droneValo.enabled = true;
			}
			if(myBeamLight != null){
				myBeamLight.enabled = true;
			}
		} else {
			if(droneValo != null){
				droneValo.enabled = false;
			}
			if(myBeamLight != null){
				myBeamLight.enabled = false;
			}
		}
	}

	public void Reset(){
		bulletsHitTarget = 0;
		magazineEmpty = false;
		// The home object is rebuilt if it was destroyed, so OnDisable still has a place to park
		// the drone.
		if(home == null){
			home = new GameObject("drone_home");
			home.transform.position = Vector3.up * 50 + Vector3.forward * 90;
		}
		Remove();
	}

	private void Remove () {
		MyDebug.Log("Drone reset.");
		if(droneValo != null){
			droneValo.enabled = false;
		}
		gameObject.SetActive(false);
	}

	private void OnDisable(){
		if(home){
			transform.position = home.transform.position;
		}
	}
}
