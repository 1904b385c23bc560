/*
 * Serializable holder of a name-to-CarData dictionary and one index.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
    public Dictionary<string, CarData> cars;
    public int index;
}
