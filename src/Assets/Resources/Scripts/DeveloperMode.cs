/*
 * Counts left clicks inside a square a quarter of the screen wide. On the seventh click it plays a
 * sound and tells the car manager to enter developer mode, doing so only once.
 */
using UnityEngine;

public class DeveloperMode : MonoBehaviour {
	private int clickTrigger = 7;
	private int buttonHeight = 200;
	private int buttonWidth = 200;
    Rect bounds;
    int clickCount;
    private bool isDone;
	
	void Start () {
        clickCount = 0;
        buttonWidth = Screen.width / 4;
        buttonHeight = buttonWidth;
        // Input.mousePosition measures y from the bottom, so this rect covers the square at the
        // top-left corner.
        bounds = new Rect(0, Screen.height - buttonHeight, buttonWidth, buttonHeight);
		}
	
	void Update () {
        if (isDone) {
            return;
            }
		if ( Input.GetMouseButtonDown(0) && bounds.Contains(Input.mousePosition)) {
			clickCount++;
			// clickCount is never reset, so clicks need not be consecutive. Setting isDone stops
			// all further counting, and any missing manager is simply skipped.
			if ( clickCount >= clickTrigger) {
                isDone = true;
                if (SoundManager.Instance != null) {
                    SoundManager.Instance.SpecialNearby();
                    }
                if (CarManager.Instance != null) {
				    CarManager.Instance.EnterDeveloperMode();
                    }
				}
			}
		}
	}
