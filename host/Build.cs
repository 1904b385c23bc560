/*
 * Creates GameObjects in the shapes the scene builders need: Obj names a new object, sets its
 * layer and optionally parents it, while Add, Text and Button each stack one component on an Obj.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Small helpers the scene builders share: named objects, texts and buttons with placeholder art.
static class Build
{
    public static GameObject Obj(string name, Transform parent = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        // Passing false keeps the new object's local position, rotation and scale instead of
        // preserving its world pose under the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, Action onClick)
    {
        Button b = Add<Button>(name, parent);
        // The wrapper calls onClick with no arguments, so any parameterless Action can serve as a
        // button handler.
        b.onClick.AddListener(() => onClick());
        return b;
    }
}
