/*
 * Damages or removes colliders whose layer is in mask, either once per entry with a short cooldown
 * or, when useTriggerStay is set, after contact time builds up. Both paths pick the action by
 * layer number: kill calls on MyCollision, GotHit on RemoveAnim, or deactivating the other object.
 * After that, hits can use up this object's hitpoints and deactivate it.
 */
using UnityEngine;

public class TriggerKiller : MonoBehaviour {

    /// <summary>
    /// Earliest Time.time at which OnTriggerEnter acts again; with damageRate 0.15, a second entry
    /// 0.1 seconds later is ignored.
    /// </summary>
    private float nextDamage;
	private float damageRate = 0.15f;
	
	//for thorn, for example
	public bool useHitpoints;
	public int hitpoints = 5;
	public bool destroyerKillsMe;
	
	/// <summary>
	/// -1 sets every bit, so every layer passes the mask check by default.
	/// </summary>
	public LayerMask mask = -1;
	public bool overkill;
	
	public bool countEnemyHits;
	/// <summary>
	/// Set to zero in Start and only incremented after that, so the count runs for this object's
	/// whole life.
	/// </summary>
	private int enemyHits;
	
	public bool useTriggerStay;
	/// <summary>
	/// A single timer shared by every collider in the trigger, so several overlapping ones fill it
	/// faster.
	/// </summary>
	private float stayed = 0.0f;
	public float stayTreshold = 0.9f;
	
	
	void Start () {
	enemyHits = 0;
	}
	
	void OnTriggerEnter (Collider other)
	{
	  // Turns the layer index into a bit; layer 10 gives 1024, which is then tested against mask.
	  if ( ((1 << other.gameObject.layer) & mask.value) != 0)
	  {
	    bool playExplosion = true;
	    // Reset before the useTriggerStay return, so each new entry restarts the stay timer.
	    stayed = 0.0f;
	    if (useTriggerStay)
	    return;
	    
	     if (Time.time < nextDamage)   return;
	     nextDamage = Time.time + damageRate;
	     
	     if (other.gameObject.layer == 9 || other.gameObject.layer == 10)
	     {
	       MyCollision mC = other.gameObject.GetComponent<MyCollision>();
	       
	       // Layer 9 or 10 objects without MyCollision still explode and still cost hitpoints.
	       if(mC != null)
	       {
	       if(overkill)
	        mC.ClearKill(true);
	       else
	        mC.KillByExplosion();
	       
	       
	       	if (countEnemyHits && other.gameObject.layer == 10)
	       	{
	       	 enemyHits++;
	       	 GameManager.Instance.WreckingBallHit(transform.position, enemyHits);
	       	}
	       }
	     }
	     else if (other.gameObject.layer == 11)
	     {
	       // Layer 11 objects vanish without an explosion and cost no hitpoints.
	       playExplosion = false;
	       other.gameObject.SetActive(false) ;
	     }
	     else if (other.gameObject.layer == 12)
	     {
	      other.gameObject.GetComponent<RemoveAnim>().GotHit();
	     }
	     else if (other.gameObject.layer == 14)
	     { 
	      other.gameObject.SetActive(false);
	     }
	     
	    // Forces the hitpoints path: 0 is decremented to -1 below, so this object deactivates even
	    // if useHitpoints was false.
	    if (destroyerKillsMe && other.gameObject.layer == 16)
	    {
	      useHitpoints = true;
	      playExplosion = true;
	      hitpoints = 0;
	    }
	     
	     if (playExplosion)
	       GameManager.Instance.Explode(0, transform.position);
	     
	     // With hitpoints 5, the fifth exploding hit brings it to 0 and deactivates this object.
	     if (playExplosion && useHitpoints)
	     {
	       hitpoints--;
	       if (hitpoints < 1)
	       {
	         gameObject.SetActive(false);
	       }
	     }
	
	  }//if
	}//ontriggerenter

	void OnTriggerStay (Collider other)
	{
	   if  (!useTriggerStay) {return;}
	   if ( ((1 << other.gameObject.layer) & mask.value) != 0)
	  {
	    stayed = stayed + Time.deltaTime;
	    
	    if (stayed < stayTreshold)
	      return;
	    stayed = 0.0f;
	    
	    if (other.gameObject.layer == 9 || other.gameObject.layer == 10)
	     {
	     	if(overkill)
	     	{
	     	other.gameObject.GetComponent<MyCollision>().ClearKill(true);
	     	}
	     	else
	     	{
	     	other.gameObject.GetComponent<MyCollision>().KillByExplosion();
	     	}
	     }
	     else if (other.gameObject.layer == 12)
	     {
	      other.gameObject.GetComponent<RemoveAnim>().GotHit();
	     }
	      else if (other.gameObject.layer == 14)
	     { 
	      other.gameObject.SetActive(false);
	     }
	     
	     // The flash spawns at the other object's position for every masked layer, unlike the
	     // entry path, which explodes at this object.
	     PoolManager.Instance.RespawnPrefab ("flash", other.transform.position);
	     
	     // Every stay hit costs one hitpoint, whatever the layer.
	     if (useHitpoints)
	     {
	       hitpoints--;
	       if (hitpoints < 1)
	       {
	         gameObject.SetActive(false);
	       }
	     }
	   
	  }//if
	}//ontriggerstay
}//class
