/*
 * Quits the application as soon as its object's Start runs.
 */
using UnityEngine;

public class ExitScene : MonoBehaviour
{
    void Start()
    {
        Application.Quit();
    }
}
