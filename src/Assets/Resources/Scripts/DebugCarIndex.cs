/*
 * Each frame shows the selected car's position as "current/total" from GeneralManager and sizes
 * the font for portrait or landscape. The text stays empty until the manager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCarIndex : MonoBehaviour {
    public Text myText;
    public int portraitSize = 16;
    public int landscapeSize = 28;

    void OnEnable () {
        myText.text = string.Empty;
        }

    void Awake () {
        myText.text = string.Empty;
        }

    void Update () {
        if ( GeneralManager.Instance != null ) {
            if ( GeneralManager.Instance.isPortrait()) {
                myText.fontSize = portraitSize;
                }
            else {
                myText.fontSize = landscapeSize;
                }
            // The index is zero-based, so index 0 of 5 cars shows "1/5".
            int index = GeneralManager.Instance.getCurrentCarIndex();
            index = index + 1;
            myText.text = index + "/" + GeneralManager.Instance.getTotalCarCount();
            }
	    }
    }
