/*
 * Rating sets RatingDone and opens the store page; either button then loads the game scene.
 */
using UnityEngine;

public class RateScene : MonoBehaviour
{
    public void RateNow()
    {
        PlayerPrefs.SetInt("RatingDone", 1);
        Application.OpenURL("market://details?id=com.example.pakoforever");
        Later();
    }

    public void Later()
    {
        MySceneLoader.LoadLevel("game");
    }
}
