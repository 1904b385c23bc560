/*
 * Replaces any object named SUNLIGHT with a new instance of the lamp prefab under the same name,
 * then removes this component so it runs once.
 */
using UnityEngine;

public class LampChanger : MonoBehaviour {
	public GameObject lamp;
	private string myLightName = "SUNLIGHT";
	
	void Awake() {//replace existing SUNLIGHT with lamp
		GameObject currentDL = GameObject.Find (myLightName);
		if ( currentDL != null ) {
			Destroy(currentDL.gameObject);
		}
		GameObject o = Instantiate(lamp);
		o.name = myLightName;
		Destroy(this);
	}
}
