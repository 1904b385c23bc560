using UnityEngine;

public class TracePosition : MonoBehaviour {
	
	private Transform me;
	private Transform target;
	
	//we will move this transform like the target
	public void SetTarget(Transform wantedTarget)
	{
		target = wantedTarget;
	}
	
	// Use this for initialization
	void Start () {
 		me = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (target == null || !target.gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return;
		}
		
		me.position = target.position;

	}//update
	

	
}
