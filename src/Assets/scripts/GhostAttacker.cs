/*
 * Drives a chasing object. While the game runs it trails behind the player with a random offset.
 * It searches a 30-unit sphere for colliders on myMask, claims the first one GameManager does not
 * already list as under attack, and dashes at it. Contact longer than stayTreshold kills layer-10
 * objects. After maxKillCount kills, or whenever the game is not running, it rises to 99 units
 * above its start point. Randomoi refreshes randomPos on a timer for both Move and ReturnToVoid,
 * and Update stores prevPos so RotateToDirection can face the last frame's motion.
 */
using UnityEngine;

public class GhostAttacker : MonoBehaviour {
	public Transform target;
	public float smoothTime = 0.3f;
	
	private Vector3 velocity = Vector3.zero;
	private Vector3 targetPos = Vector3.zero;
	private Vector3 startPos = Vector3.zero;
	public LayerMask myMask = -1;
	public int maxKillCount = 3;
	private int killCount;
	private bool ghostDone;
		
	private string idleAnim = "ghost_still";
	private string biteAnim = "ghost_bite";
	public Animation anim;
	
	private Vector3 randomPos;//based on circle
	private Vector3 prevPos;
	private float heightPosFix = 0.5f;
	
	private int height = 9;
	private float slowness = 0.92f;
	private float speed = 3.9f;
	private float attackSpeed = 28f;
	private float maxDist = 8f;
	private Vector3 velo;
	private Vector3 targetDir;
	private Vector3 curVel;
	
	private float offsetRight = 4f;
	private float offsetForward = 4f;
	
	public float stayTreshold = 0.9f;
	private float stayed;
	
	// Use this for initialization
	void Start () {
		startPos = transform.position;
		ghostDone = false;
		PoolManager.Instance.RespawnPrefab("ghostExplosion", startPos);
		// Randomoi first runs after 0.7 s, so until then randomPos is zero and the ghost follows
		// the unjittered point.
		InvokeRepeating("Randomoi", 0.7f, 0.7f);
	}
	
	void Update () {
		if ( !ghostDone && GameManager.Instance.isGameStarted() && !GameManager.Instance.isGameOver() ) {
			if ( target == null ) {
				// This runs every frame that has no target, so the ghost keeps searching while it
				// follows the player.
				FindTarget(30f);//find new target in mask
			}

			if ( target != null ) {
				if ( target.gameObject.activeSelf ) {//target still active
					targetPos = target.position;
				} else {//target was collected/killed -> move back
					// Clearing the target here makes the next frame search again.
					target = null;
					targetPos = startPos; 
				}
			} else {
				targetPos = startPos; 
			}
		} else {
			target = null;
			targetPos = startPos + (Vector3.up * 99f);

			ReturnToVoid();
			RotateToDirection();
			return;
		}
				
		// Only Attack reads targetPos, so this half-unit lift aims the dash slightly above the
		// target's pivot. Move computes its own point.
		targetPos += Vector3.up * heightPosFix;
		
		if ( target == null ) {
			Move();
		} else {
			Attack();
		}
	
		RotateToDirection();
		
		prevPos = transform.position;
	}	
	
	void FindTarget(float radius) {
	    // One transform can own several colliders, so the loop below keeps each transform only
	    // once.
	    Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius, myMask);
		
		//remove dupes
		System.Collections.Generic.List<Transform> foundObjects = new System.Collections.Generic.List<Transform>();			
		for ( int i=0; i<hitColliders.Length; i++ ) {
			if ( !foundObjects.Contains( hitColliders[i].transform ) ) {
				foundObjects.Add (hitColliders[i].transform);
			}
		}
		
		//attack the first one not already under attack
		if ( foundObjects.Count > 0 ) {
			// If every transform found is already under attack, target stays null and the ghost
			// keeps following.
			for ( int i=0; i<foundObjects.Count; i++ ) {
				if ( !GameManager.Instance.isEnemyUnderAttack( foundObjects[i] ) ) {
					GameManager.Instance.AttackEnemy( foundObjects[i] );
					SetTarget( foundObjects[i] );
					break;
				}
			}
		} else {
			SetTarget(null);//return to void
		}
	}

	public void SetTarget(Transform myNewTarget) {
		target = myNewTarget;
	}
		
	void Randomoi() {
		randomPos = Random.insideUnitCircle * offsetRight;
		// Moves the circle's Y into Z, so the jitter lies on the horizontal plane within radius
		// offsetRight (4).
		randomPos.z = randomPos.y; 
		randomPos.y = 0f; 
	}
		
	void Attack () {
		transform.position = Vector3.MoveTowards( transform.position, targetPos, Time.deltaTime * attackSpeed);
	}
	
	void Move () {
		anim.Play(idleAnim);	
		// The follow point is the player's position minus 4 units along right and 4 along forward,
		// plus the jitter.
		Vector3 followPos = randomPos + GameManager.Instance.getPlayerTransform().position - GameManager.Instance.getPlayerTransform().right * offsetRight - GameManager.Instance.getPlayerTransform().forward * offsetForward;
		targetDir = followPos - transform.position;
		targetDir += Vector3.up*height;
		// curVel eases toward the offset at slowness·dt per frame; at 60 fps that is about 1.5% of
		// the gap each frame. Speed therefore grows with distance and the turns stay smooth.
		curVel = Vector3.Lerp(curVel, targetDir, slowness * Time.deltaTime);
		transform.Translate( curVel * speed * Time.deltaTime, Space.World );
	}
	void RotateToDirection() {
		// Faces the displacement since prevPos, turning at a rate of 7·dt per frame.
		Quaternion newRotation = Quaternion.LookRotation (transform.position-prevPos);		
		transform.rotation = Quaternion.Slerp (transform.rotation, newRotation, 7f * Time.deltaTime);			
	}
		
	//move to stashed position in void
	void ReturnToVoid() {
		anim.Play(idleAnim);	
		// Moves at speed·10, which is 39 units/s with the default speed.
		transform.position = Vector3.MoveTowards( transform.position, targetPos + randomPos, Time.deltaTime * speed * 10f);
	}
	void OnTriggerEnter(Collider other) {
		// Tests the collider's layer bit against myMask and restarts the contact timer, so dwell
		// time counts from entry.
		if ( ( (1 << other.gameObject.layer) & myMask ) != 0 ) {//on target/mask
			stayed = 0f;
		}
	}
		
	void AttackAnim() {
		anim[biteAnim].speed = 3f;
		anim.Play(biteAnim);
	}
	
	void OnTriggerStay(Collider other) {		
		if ( ( (1 << other.gameObject.layer) & myMask ) != 0 ) {//on target/mask
			stayed+=Time.deltaTime;
			AttackAnim();
			// The bite plays every stay frame, but the kill waits until contact has lasted
			// stayTreshold seconds.
			if (stayed < stayTreshold) {//didn't stay enough
				return;
			}
						
			if ( other.gameObject.layer == 10 ) {//kill cop
				other.gameObject.GetComponent<MyCollision>().KillByExplosion();
				PoolManager.Instance.RespawnPrefab("ghostExplosion", transform.position);
				killCount++;
				// Once ghostDone is set, Update takes its else branch every frame and sends the
				// ghost up to the void.
				if ( killCount >= maxKillCount ) {
					ghostDone = true;
				}
				
				anim.Play(idleAnim);	
			}
		}
	}
}
