using UnityEngine;

public class GhostLayer : MonoBehaviour {
	private GameObject me;
	
	private int origLayer;	
	private int ghostLayer = 15;

	// Use this for initialization
	void Start () {
		if( !GameManager.Instance ) Destroy (this);
		me = gameObject;
		origLayer = me.layer;
	}
	
	// Update is called once per frame
	void Update () {
		if ( GameManager.Instance.isItemActive( 0 ) || GameManager.Instance.isItemActive( 10 ) ) {
			me.layer = ghostLayer;
		} else {
			me.layer = origLayer;
		}
	}
}
