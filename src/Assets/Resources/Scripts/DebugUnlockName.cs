/*
 * At game over, shows the name stored under the UnlockedSomething PlayerPrefs key, or a stage
 * message if UnlockedStage also exists, in colours that flicker. Otherwise the text is empty. Font
 * size follows the screen orientation.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUnlockName : MonoBehaviour {
    public Text myText;
    private string unlockText = string.Empty;

    float nextFlicker;
    int currCol;
    float flickerRate = 0.065f;
    Color fadeColor = Color.clear;
    Color[] flickerColors = new Color[3] { Color.cyan, Color.magenta, Color.yellow };

    void Awake () {
        if ( GeneralManager.Instance != null ) {
            if ( GeneralManager.Instance.isPortrait()) {
                myText.fontSize = 28;
                }
            else {
                myText.fontSize = 48;
                }
            }
        myText.text = unlockText;
        }

    void Update () {
        if ( GeneralManager.Instance != null ) {
            if ( GeneralManager.Instance.isPortrait()) {
                myText.fontSize = 28;
                }
            else {
                myText.fontSize = 48;
                }
            }
        if (GameManager.Instance.isGameOver() &&PlayerPrefs.HasKey("UnlockedSomething")) {
            unlockText = "\"" + Text.replace_str(PlayerPrefs.GetString("UnlockedSomething")) + "\"\n解锁!";
            if (PlayerPrefs.HasKey("UnlockedStage")) {
                unlockText = "阶段解锁!";
                }
            // Colours only advance while the message is shown, because flickerColor runs only
            // here.
            myText.color = flickerColor();
            }
        else {
            unlockText = string.Empty;
            }
        myText.text = unlockText;
	    }

    /// <summary>
    /// Moves to the next colour every 0.065 seconds, so a full cyan, magenta and yellow cycle takes
    /// about 0.2 seconds. A call between steps returns the current colour.
    /// </summary>
    Color flickerColor() {
        if (Time.time > nextFlicker) {
            fadeColor = flickerColors[currCol];
            currCol++;
            if (currCol >= flickerColors.Length) {
                currCol = 0;
                }
            nextFlicker = Time.time + flickerRate;
            }
        return fadeColor;
        }
    }
