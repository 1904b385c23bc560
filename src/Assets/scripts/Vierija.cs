using UnityEngine;

public class Vierija : MonoBehaviour {
	
	public Transform child;
	public float speed = 9.0f;
	public float rollSpeed = 1.5f;
	
	
	private float heightPosFix = 1.4f;
	private Vector3 myDir = Vector3.forward;
	
	// Use this for initialization
	void Start () {
	  heightPosFix = transform.localScale.y/2 * 0.95f;
	  myDir = transform.forward + transform.right * 0.05f;
	}//start
	
	
	// Update is called once per frame
	void Update () {
	    transform.Translate(myDir * speed * Time.deltaTime, Space.World);
	    child.Rotate(child.right * rollSpeed, Space.World);
	}
}//class
