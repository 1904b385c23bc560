/*
 * Accepting records AgreementDone in PlayerPrefs, then loads the game scene.
 */
using UnityEngine;

public class AgreementScene : MonoBehaviour
{
    public void Accept()
    {
        PlayerPrefs.SetInt("AgreementDone", 1);
        MySceneLoader.LoadLevel("game");
    }
}
