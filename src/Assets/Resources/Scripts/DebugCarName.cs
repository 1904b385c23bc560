/*
 * Shows the general manager's current car name in a UI text, refreshed each frame and cleared on
 * wake and enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCarName : MonoBehaviour {
    public Text myText;

    void OnEnable () {
        myText.text = string.Empty;
        }

    void Awake () {
        myText.text = string.Empty;
        }

    void Update () {
        myText.text = GeneralManager.Instance.getCurrentCarName();
	    }
    }
