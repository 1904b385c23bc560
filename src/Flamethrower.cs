/*
 * While the game is running, places a pooled flame projectile at this emitter's position every
 * rate seconds.
 */
using UnityEngine;

public class Flamethrower : MonoBehaviour {

	private float next;
	public float rate = 0.07f;

	private void Start () {
		
	}

	private void Update () {
		if(Time.time > next){
			StartSpawning();
		}
	}

	private void StartSpawning () {
		// next is not advanced here, so spawning resumes on the first frame of play.
		if(GameManager.Instance.isGameOver() || !GameManager.Instance.isGameStarted()){
			return;
		}

		next = Time.time + rate;

		GameObject clone = FireManager.Instance.GetPooledProjectile();
		// A null result means the pool is empty, and that spawn is skipped.
		if(clone != null){
			Vector3 fix = transform.position;
			// Spawns are pinned to a height of 1 regardless of the emitter's own height.
			fix.y = 1f;
			clone.transform.position = fix;
			clone.transform.rotation = transform.rotation;
			clone.SetActive(true);
		}
	}

}
