/*
 * Removes this object on every boot after the "FirstBootDone" preference has been saved.
 */
using UnityEngine;

public class FirstBootOnly : MonoBehaviour {

	private void Awake () {
		if(PlayerPrefs.HasKey("FirstBootDone")){
			CancelInvoke();
			Destroy(gameObject);
		}
	}
}
