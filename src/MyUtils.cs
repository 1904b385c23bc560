/*
 * Stateless helpers for time and distance text, and for shuffling arrays in place.
 */
using UnityEngine;

public static class MyUtils
{
    public static string floatToTimecodeString(float seconds)
    {
        // Rounds to hundredths first, so 75.456 s becomes 7546, shown as 01:15.46; minutes are not
        // capped at 59.
        int hundredths = (int)Mathf.Round(seconds * 100f);
        return (hundredths / 6000).ToString("00") + ":" + (hundredths / 100 % 60).ToString("00") + "." + (hundredths % 100).ToString("00");
    }

    public static string formattedDistance(float meters)
    {
        return (meters / 1000f).ToString("0.00") + " km";
    }

    public static GameObject[] shuffledGameObjects(GameObject[] array)
    {
        return Shuffled(array);
    }

    public static Vector3[] shuffledVectors(Vector3[] array)
    {
        return Shuffled(array);
    }

    /// <summary>
    /// A Fisher–Yates shuffle: the passed array itself is reordered and returned, not a copy.
    /// </summary>
    private static T[] Shuffled<T>(T[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            int r = Random.Range(i, array.Length);
            T temp = array[i];
            array[i] = array[r];
            array[r] = temp;
        }
        return array;
    }
}
