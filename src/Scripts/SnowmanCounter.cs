/*
 * Reports each collision with a layer 9 object to GameManager's SnowmanHit.
 */
using UnityEngine;

public class SnowmanCounter : MonoBehaviour
{

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == 9) {
			GameManager.Instance.SnowmanHit();
		}
	}
}
