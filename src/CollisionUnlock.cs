/*
 * Unlocks the named car the first time something on layer 9 collides with this object and shows a
 * 1.4 second unlock message, unless the car is already unlocked.
 */
using UnityEngine;
public class CollisionUnlock : MonoBehaviour
{
	public string carName = "GLASSIE";
	private bool isDone;
	
	private void Start()
	{
		isDone = false;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if(!isDone)
		{
			if(collision.gameObject.layer == 9)
			{
				// Set before the unlock check, so even an already unlocked car ends further
				// checks.
				isDone = true;
				if(!GeneralManager.Instance.isUnlocked(carName))
				{
					GeneralManager.Instance.Unlock(carName);
					GameManager.Instance.NameTimer(carName + " UNLOCKED", 1.4f);
				}
			}
		}
	}
}
