/*
 * On first contact with a collider on layer 9, 10 or 16, spawns a pooled "flash" here and
 * deactivates itself; OnEnable rearms it when the object is reused.
 */
using UnityEngine;

public class TriggerDisappear : MonoBehaviour {
	
	private bool isDone;
	
	void OnEnable()
	{
	  isDone = false;
	}
	
	void OnTriggerEnter (Collider other)
	{
	   if (!isDone)
	  {
	    if (other.gameObject.layer == 9 || other.gameObject.layer == 10 || other.gameObject.layer == 16)
	    {
	       isDone = true;
	       PoolManager.Instance.RespawnPrefab ("flash", transform.position);
	      gameObject.SetActive(false);
	    }
	  }//if
	}//ontrigger
}//class
