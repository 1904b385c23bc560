using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class PlayerPrefsSerializer
{
    public static void Save(string key, object serializableObject)
    {
        MemoryStream stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, serializableObject);
        PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
    }

    public static T Load<T>(string key)
    {
        MemoryStream stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key)));
        return (T)new BinaryFormatter().Deserialize(stream);
    }
}
