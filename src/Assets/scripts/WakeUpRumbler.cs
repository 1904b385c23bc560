/*
 * On first entry of a layer-9 collider, spawns runnerPrefab with this transform's pose and scale,
 * unlocks unlockName once with a message, then deactivates itself.
 */
using UnityEngine;

public class WakeUpRumbler : MonoBehaviour {
	
	public GameObject runnerPrefab;
	private bool isDone;
	
	public string unlockName = "SCRAP"; //unlocks this as well
	
	void Start() {
	  isDone=false;
	}//start

	
	
	void OnTriggerEnter (Collider other)
	{
	  // isDone keeps it to a single spawn even if entry fires again.
	  if (!isDone && other.gameObject.layer == 9) //player
	  {
	    isDone = true;	
	    GameObject runner = Instantiate(runnerPrefab, transform.position, transform.rotation);
	    runner.transform.localScale = transform.localScale;
	    
	    	if (!GeneralManager.Instance.isUnlocked(unlockName))
    		{
			  GeneralManager.Instance.Unlock(unlockName);
			  GameManager.Instance.NameTimer(unlockName+" UNLOCKED", 1.4f);
			}
	    
	    gameObject.SetActive(false);
	  }
	

	
	}//ontrigger
}//class
