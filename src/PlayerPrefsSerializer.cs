/*
 * Stores objects in PlayerPrefs as Base64 text of BinaryFormatter output and reads them back
 * through SaveBinder, which rejects any type outside a fixed set. Save and Load must use the same
 * key, and Load casts the result to the requested type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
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
        return (T)new BinaryFormatter { Binder = new SaveBinder() }.Deserialize(stream);
    }
}

// Saves are read back as the save types only: an edited save can't make the formatter build any other type.
public class SaveBinder : SerializationBinder
{
    /// <summary>
    /// The string equality comparer is listed because a serialized Dictionary&lt;string,
    /// CarData&gt; carries its comparer along with its entries.
    /// </summary>
    static readonly HashSet<Type> saveTypes = new HashSet<Type>
    {
        typeof(SaveData), typeof(CarData), typeof(Dictionary<string, CarData>), typeof(KeyValuePair<string, CarData>),
        typeof(TableData), typeof(TableEntry), typeof(List<TableEntry>),
        typeof(Comparer<>).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1").MakeGenericType(typeof(string))
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        // Names that resolve to no type give null and are rejected just like known types outside
        // the set.
        if (type == null || !saveTypes.Contains(type))
            throw new SerializationException("Not a save type: " + typeName);
        return type;
    }
}
