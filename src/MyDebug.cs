/*
 * Passes log messages straight to Unity's Debug.Log, unchanged.
 */
using UnityEngine;

public static class MyDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
