/*
 * Links several pillars to one master. Each non-master pillar the player touches calls the
 * master's Counter and destroys itself. When the count reaches three, the master spawns the icicle
 * spawner at the origin, sets off a strong bomb at its own position and deactivates.
 */
using UnityEngine;

public class TriggerIcicleDrop : MonoBehaviour {
	
	private int neededCount = 3;
	private int currentCount;
	public bool isMaster;
	
	public TriggerIcicleDrop master;
	public GameObject icicleSpawner;
	private bool isDone;
	
	public ParticleSystem myParticles;
	public ParticleSystem [] particleFire	;
	
	void Start() {
	  currentCount = 0;
	  isDone=false;
	  
	  if (GameManager.Instance == null)
	  Destroy(this);
	}//start

	
	public void Counter()
	{
	  currentCount++;
	  Debug.Log ("currentCount: "+currentCount+"/"+neededCount);	
	  
	  if (currentCount >= neededCount)
	  Detonate();	  
	}//count
	
	
	private void Detonate()
	{
	 #region hold up
	 
	  if(!isMaster)
	  return;
	  
	  #endregion
	  
	  Instantiate(icicleSpawner, Vector3.zero, Quaternion.identity);
	  GameManager.Instance.StrongBomb(transform.position);
	 
	  //hide the detonater pillar
	    gameObject.SetActive(false);
	}
	
	
	void OnTriggerEnter (Collider other)
	{
	
	  #region hold up
	  if(isMaster)
	  return;
	  #endregion
	  
	  
	  if (!isDone && other.gameObject.layer == 9) //player
	  {
	    // This is set before Destroy because destruction waits until the end of the frame, and a
	    // second trigger in the same frame would otherwise count twice.
	    isDone = true;	
	  
	    master.Counter();
	    Destroy(gameObject);

	  }
	

	
	}//ontrigger
}//class
