/*
 * Lets a set of step switches unlock one master object. In Start, each non-master that has a
 * master adds one to the master's stepCount. When the player touches a switch, it reports a hit,
 * spawns a flash and hides. The master turns 90 degrees per hit and deactivates once its hits
 * reach the count; three switches, for example, need three hits.
 */
using UnityEngine;

public class TriggerStep : MonoBehaviour {
	
	public TriggerStep master;
	private int stepCount; //paljonko listattavia kytkimi m maailmassa
	private int stepsDone;
	private bool isDone;
	private bool isMaster;
	
	void Start() {
	  //either we are master, or we need to add ourselves to master
	  if (master == this)
	  {
	   isMaster = true;
	  }
	  else if (master)
	  {
	    master.Count();
	  }
	  
	  isDone=false;
	  stepsDone = 0;
	}//start
	
	
	public void Count()
	{
	  stepCount++;
	}
	
	public void ReceiveHit()
	{
	 #region hold up
	  if(!isMaster)
	  return;
	  #endregion
	
	 
	 stepsDone ++;
	 
	 transform.Rotate(Vector3.up * 90);
	 
	 if (stepsDone >= stepCount)
	 {
	   Unlock();
	 }
	}//receivehit
	
	private void Unlock()
	{
	  MyDebug.Log ("Unlocking...");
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
	    isDone = true;	
	      
	    if (master)
	    {
	    master.ReceiveHit();
	    }
	    
      	PoolManager.Instance.RespawnPrefab ("flash", transform.position);
      	gameObject.SetActive(false);
	  }
	

	
	}//ontrigger
}//class
