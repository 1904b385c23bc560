/*
 * Unlocks carName the first time the player touches this trigger, unless that car is already
 * unlocked, then shows an UNLOCKED message for 1.4 and plays the sound if one is assigned.
 */
using UnityEngine;

public class TriggerUnlock : MonoBehaviour {
	
	public AudioSource unlockSFX;
	private bool isDone;
	
	public string carName = "COUPE";
	
	void Start() {
	  isDone=false;
	}//start

	
	
	void OnTriggerEnter (Collider other)
	{
	  if (!isDone && other.gameObject.layer == 9) //player
	  {
	    isDone = true;	


    	if (!GeneralManager.Instance.isUnlocked(carName))
    	{
		  GeneralManager.Instance.Unlock(carName);
		  GameManager.Instance.NameTimer(carName+" UNLOCKED", 1.4f);
		  if (unlockSFX)
		  unlockSFX.Play();
		}
	
	 
	   
	  }//if
	}//ontrigger
}//class
