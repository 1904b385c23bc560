/*
 * Runs a support drone that hovers near a master transform, shoots nearby "Enemy" objects with a
 * short laser line, and flies away once it has used up its hits. Each frame, Update moves the
 * drone and picks a random target within range. PrepareFiring then decides whether to call Fire,
 * which is rate-limited and lands a hit 22% of the time. Every second, TarkistaMaster checks
 * whether the master is gone, the game is over or the hit count has reached killCap. If so, it
 * sends the drone to a home point and deactivates it two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroneCtrl : MonoBehaviour {


	public Transform myMaster;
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
	public LineRenderer line;

	private float lastShot;
	private float fireRate = 0.15f;
	private float shootDist = 18f;
	private float dist;
	public bool firing;
	private Vector3 aim;
	private float unsharpFactor = 0.2f;
	private float laserRate = 0.1f;
	private float laserOffAt;
	public bool close;
	public AudioSource myAudio;

	private GameObject home;
	public Renderer droneValo;

	private int bulletsHitTarget;
	private bool magazineEmpty;
	private int killCap = 6;

	private void Awake () {
		home = new GameObject("drone_home");
		home.transform.position = Vector3.up * 50 + Vector3.forward * 90;
		if(droneValo != null){
			droneValo.enabled = false;
		}
	}

	private void Start () {
		MyDebug.Log("Drone Start.");
		height += Random.Range(0f, 3f);

		if(line){
			// The line has two points: point 0 is the drone and point 1 is where it aimed.
			line.SetVertexCount(2);
			line.SetWidth(0.1f, 0.45f);
			line.enabled = false;
		}

		// The two offset changes run half a second apart, so the hover position shifts every half
		// second, one axis at a time.
		InvokeRepeating("ChangePosRight", 1.0f, 1.0f);
		InvokeRepeating("ChangePosForward", 0.5f, 1.0f);
		InvokeRepeating("TarkistaMaster", 2.0f, 1.0f);
	}

	private void TarkistaMaster () {
		// Once the master is home, the drone is already leaving, so the retreat is not scheduled
		// twice.
		if(myMaster == home.transform){
			return;
		}
		if(!myMaster || GameManager.Instance.isGameOver() || magazineEmpty){
			// Home is placed 50 up and 50 forward of the drone's current spot, so Move flies it
			// off-screen before Remove runs two seconds later.
			home.transform.position = transform.position + Vector3.up * 50 + Vector3.forward * 50;
			SetMaster(home.transform);
			Invoke("Remove", 2.0f);
		}
	}

	private void Update () {
		
		// Nothing runs before the game starts, but the drone keeps moving during game over so that
		// it can retreat.
		if(!myMaster || (!GameManager.Instance.isGameStarted() && !GameManager.Instance.isGameOver())){
			return;
		}

		// Fire sets laserOffAt 0.1 seconds ahead, so each laser flash lasts about that long.
		if(Time.time > laserOffAt){
			line.enabled = false;
		}

		Move();

		// Re-anchoring point 0 each frame keeps a visible laser attached to the drone while it
		// moves.
		line.SetPosition(0, transform.position);

		if(!GameManager.Instance.isGameOver()){
			// A new random target is picked every frame, so the drone does not stay locked on one
			// enemy.
			FindTarget(shootDist);
			if(target){
				PrepareFiring();
			}
		}

	}

	private void FindTarget (float radius) {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
		List<Transform> tempEnemyContainer = new List<Transform>();
		for(int i = 0; i < hitColliders.Length; i++){
			// The master is excluded in case it is itself tagged "Enemy".
			if(hitColliders[i].gameObject.tag == "Enemy" && hitColliders[i].transform != myMaster && !tempEnemyContainer.Contains(hitColliders[i].transform)){
				tempEnemyContainer.Add(hitColliders[i].transform);
			}
		}
		if(tempEnemyContainer.Count > 0){
			SetTarget(tempEnemyContainer[Random.Range(0, tempEnemyContainer.Count)]);
		} else {
			SetTarget(null);
		}
	}

	private void ChangePosRight () {
		// The integer overload returns a whole number from -8 to 7, which is used as the sideways
		// offset from the master.
		offsetRight = Random.Range(-8, 8);
	}

	private void ChangePosForward () {
		offsetForward = Random.Range(-8, 8);
	}

	private void DrawLine () {
		if(line){
			line.SetPosition(0, transform.position);
			line.SetPosition(1, target.position);
		}
	}

	private void PrepareFiring () {
		
		// Comparing squared distances avoids a square root; shootDist 18 gives a limit of 324.
		dist = (target.position - transform.position).sqrMagnitude;

		if(dist < shootDist*shootDist && dist > -(shootDist*shootDist)){
			firing = true;
		} else {
			firing = false;
		}
		
		aim = target.position;
		
		if(firing){
			Fire();
		}
	}

	private void Fire () {
		// With fireRate 0.15, this allows at most about six or seven shots per second.
		if(Time.time > fireRate + lastShot){
			if(myAudio != null){
				myAudio.pitch = Random.Range(0.87f, 1.15f);
				myAudio.Play();
			}

			float randomTresh = 0.22f;
			line.SetPosition(0, transform.position);
			line.SetPosition(1, aim);
			laserOffAt = Time.time + laserRate;
			line.enabled = true;
			PoolManager.Instance.RespawnPrefab("flash", target.position);
			
			// Random.value is in [0, 1], so about 22% of shots count as hits; after 6 hits
			// (killCap), magazineEmpty triggers the retreat.
			if(Random.value < randomTresh){
				// The target must have a MyCollision component, because its result is used without
				// a null check.
				target.gameObject.GetComponent<MyCollision>().DroneShot();
				bulletsHitTarget++;
				if(bulletsHitTarget >= killCap){
					magazineEmpty = true;
				}
			}
			lastShot = Time.time;
			// The target is cleared after each shot; Update finds a fresh one on the next frame.
			SetTarget(null);
		}
	}

	public void SetTarget(Transform myNewTarget){
		target = myNewTarget;
		if(target != null){
			if(droneValo != null){
				droneValo.enabled = true;
			}
		} else {
			if(droneValo != null){
				droneValo.enabled = false;
			}
		}
	}

	public void SetMaster(Transform myNewMaster){
		myMaster = myNewMaster;
		MyDebug.Log ("drone master set: " + myNewMaster.gameObject.name);
	}

	public void Reset(){
		bulletsHitTarget = 0;
		magazineEmpty = false;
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

	private void Move () {
		// The hover point lies offsetRight units to the master's left and offsetForward units
		// behind it, with negative offsets flipping the side.
		Vector3 wantedPos = myMaster.position - myMaster.right * offsetRight - myMaster.forward * offsetForward;
		targetDir = wantedPos - transform.position;
		targetDir += Vector3.up * height;
		// The blend factor is 0.87² × deltaTime ≈ 0.757 × deltaTime; at 60 fps that is about
		// 0.0126, so the velocity eases toward the offset to the goal.
		curVel = Vector3.Lerp(curVel, targetDir, friction*friction*Time.deltaTime);
		transform.Translate(curVel*speed*Time.deltaTime, Space.World);
	}

	private void OnDisable(){
		if(home){
			transform.position = home.transform.position;
		}
	}
}
