/*
 * Each frame shows the selected car's specs text from GeneralManager and sizes the font for the
 * screen orientation. The text turns orange when the selected car is locked and a locked car has
 * been clicked; otherwise it is white.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCarSpecs : MonoBehaviour {
    public Text myText;
    public int portraitSize = 16;
    public int landscapeSize = 28;
    Color errorColor = new Color(1.0f, 0.35f, 0.0f, 1.0f);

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
            myText.text = GeneralManager.Instance.getCurrentCarSpecs();
            if (!GeneralManager.Instance.isCurrentUnlocked() && GeneralManager.Instance.isLockedClicked()) {
                myText.color = errorColor;
                }
            else {
                myText.color = Color.white;
                }
            }
        }
    }
