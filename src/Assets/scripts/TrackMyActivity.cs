using UnityEngine;

public class TrackMyActivity : MonoBehaviour {
	void OnEnable ()
	{
	   if (GameManager.Instance != null)
	   GameManager.Instance.AddEnemy(gameObject);
	}
		
	void OnDisable ()
	{
	   	if (GameManager.Instance != null)
	   	{
		      GameManager.Instance.RemoveEnemy(gameObject);
		      
		      //WE MUST RELEASE OURSELVES ASWELL, SINCE RECYCLING BREAKS SOMETIMES
		     GameManager.Instance.ReleaseEnemy(transform);
		}
	}//ondisable
}//class
