/*
 * Parks a storm object far below the scene, then repeatedly places it beside the player and steers
 * it along a curve toward them. Update checks two timers: after endTime, or once the game is over,
 * it heads away instead, and at nextTime Reset shows it again and restarts both timers. Only Start
 * calls Hide, so once Reset clears hidden, Move runs every frame from then on.
 */
using UnityEngine;

public class Tornado : MonoBehaviour {

	public Transform target;

	private bool goAway;
	private float nextTime;
	public float radius = 5.0f;
	public float power = -3;
	public float speed = 4.0f;
	
	private float offsetRight = 1.0f;
	private float offsetForward = -4.0f;
	
	public float slowness = 0.64f ;
	private Vector3 targetDir = Vector3.forward;
	private Vector3 curVel = Vector3.forward;
	
	private float endTime = 15f;
	private int stormRate = 41;
	private int lifespan = 11;
	private bool hidden = true;
	public int hiddenDelay = 55;
	 
	void Start () {
		target = GameManager.Instance.getPlayerTransform();
		endTime =  Time.time + lifespan;
		nextTime = Time.time + stormRate;
		
		// Hide overwrites the nextTime set just above, so the first appearance comes hiddenDelay
		// seconds after Start, 55 by default, and later ones come every stormRate seconds, 41.
		Hide();
	}//start
	
	private void Hide()
	{
	  nextTime = Time.time + hiddenDelay;
	  hidden = true;
	  transform.position = -Vector3.up * 999;
	  goAway = true;
	}
	
	void Update () {	
	
	  if (Time.time > endTime || GameManager.Instance.isGameOver())
	  {
	    goAway = true;
	  }	  
	
	  if (Time.time > nextTime) {
	    Reset();
	  }  
	  
	  if (hidden)
	  return;
	  
	  Move();
	  	
	}//update
	
	private void Reset()
	{
	  hidden = false;
	  goAway = false;
	  endTime =  Time.time + lifespan;
	  nextTime = Time.time + stormRate;	  
	  
      transform.position = GameManager.Instance.getPlayerTransform().position + GameManager.Instance.getPlayerTransform().right * 90.0f;
	}//reset
	
	private void Move () {
	  target = GameManager.Instance.getPlayerTransform();
	
	  Vector3 targetPos = target.position;

	  if (goAway)
	  {
	    targetPos = targetPos + Vector3.forward * 999;
	  }

	  targetDir = (targetPos - transform.position).normalized;
	   
	   //slide toward target's heading in a curved move
	    curVel = Vector3.Lerp(curVel, targetDir, slowness * Time.deltaTime);
	  	   
	   // Lerp turns the velocity only a little each frame, for example 0.64 × 1/60 ≈ 0.011 at 60
	   // fps, which gives the curved path.
	   transform.Translate( curVel * speed * Time.deltaTime, Space.World);

	}//move
}//class
