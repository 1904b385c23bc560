/*
 * Draws a bottom-left label showing the window size, the current screen resolution, and the
 * orientation reported by the general manager.
 */
using UnityEngine;

public class DebugScreenSpecs : MonoBehaviour {
	string orientation = "landscape";
	int buttonWidth = 160; 
	int buttonHeight = 80;
	
	void Update () {
		orientation = (!GeneralManager.Instance.isPortrait())? "Landscape" : "Portrait";
		}
	
	void OnGUI () {
		GUI.Label(new Rect(10, Screen.height - buttonHeight, buttonWidth, buttonHeight), Screen.width + "x" + Screen.height + "\n" + Screen.currentResolution + "\nSettings: " + orientation);
		}
	}
