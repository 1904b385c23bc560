/*
 * Gives the player a speed boost lasting timer on entering this trigger, but only at normal time
 * scale and, by default, only when the entering object faces within 60 degrees of the arrow's
 * forward direction.
 */
using UnityEngine;

public class TurboArrow : MonoBehaviour {

	public float timer = 0.5f;
	public bool requireSameDirection = true;

	void OnTriggerEnter(Collider other) 
	{
		if (requireSameDirection && !isOrientationSame(other.transform.forward)) return;
	
		if (Time.timeScale != 1.0f) return;
		
		if (other.gameObject.layer == 9)
		{		
		   	GameManager.Instance.GiveSpeedBoost(timer);
		}
	}
	
	private bool isOrientationSame (Vector3 otherDir)
	{
     	bool isSame = false;
     	Vector3 myDir= transform.forward;

     	float ang = Vector3.Angle(otherDir, myDir);

     	if (ang < 60 )
     	{
      	 if (Vector3.Dot(myDir, otherDir) > 0)
      	 {isSame = true;}
     	}

     	return isSame;
	}
}
