/*
 * Saves a screenshot on each frame that Backspace is held, into the kansio folder, which Start
 * creates if it does not exist.
 */
using UnityEngine;
using System.IO;

public class ImageCaptureCS : MonoBehaviour
{
    public string kansio = "kuvakaappaukset";

    int frameRate = 30;
    int sizeMultiplier = 1;

    string finalKansio=string.Empty;

    void Start()
    {
        finalKansio = kansio;
        if (!Directory.Exists(finalKansio))
        {
            Directory.CreateDirectory(finalKansio);
        }
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.Backspace))
        {
            // D04 pads the frame count to four digits, so frame 42 gives "shot 0042.png".
            string nimi = string.Format("{0}/shot {1:D04}.png", finalKansio, Time.frameCount);
            Application.CaptureScreenshot(nimi,sizeMultiplier);
        }
    }
}
