/*
 * Saves every frame as a numbered PNG into a new folder, with game time stepped at a fixed 30
 * frames per second. If kansio already exists, Start tries kansio plus 1, then plus 2, and so on
 * until a name is free.
 */
using UnityEngine;
using System.IO;

public class VideoCaptureCS : MonoBehaviour
{
    public string kansio = "capture_";

    int frameRate = 30;
    int sizeMultiplier = 1;

    string finalKansio=string.Empty;

    void Start()
    {
        Time.captureFramerate = frameRate;
        finalKansio = kansio;
        int running = 1;
        while (Directory.Exists(finalKansio))
        {
            finalKansio = kansio + running;
            running++;
        }
        Directory.CreateDirectory(finalKansio);
    }

    void Update()
    {
         string nimi = string.Format("{0}/shot {1:D04}.png", finalKansio, Time.frameCount);
         Application.CaptureScreenshot(nimi,sizeMultiplier);
    }
}
