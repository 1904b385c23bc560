// Stand-in for UnityEngine.Object (names, destroyed-as-null, Instantiate as a deep copy, end-of-frame Destroy), not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Objects count as null once their destroyed flag is set; Instantiate rebuilds the GameObject
    /// tree and copies fields by reflection, departing from Unity's serializer where noted below.
    /// </summary>
    public class Object
    {
        internal bool destroyed, pending;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : (object)a == b;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return this == (o as Object); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, true, position, rotation);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)g == null) return;
            // Any object is accepted here by walking up to its root and marking that; Unity warns
            // and ignores a GameObject that is not a root.
            Transform r = g.transform;
            while ((object)r.par != null) r = r.par;
            r.go.ddol = true;
        }

        static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null)
            {
                // An object outside any GameObject gets a shallow copy, so its reference fields
                // share lists and arrays with the original; Unity copies its serialized data.
                Object o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.building++;
            try
            {
                root = CloneTree(src, null, map);
                root.name = src.name + "(Clone)";
                if (place)
                {
                    root.transform.lp = position;
                    root.transform.lr = rotation;
                }
                foreach (KeyValuePair<Object, Object> kv in map)
                {
                    if (kv.Key is Component c) CopyFields(c, kv.Value, map);
                }
            }
            finally
            {
                Engine.building--;
            }
            Engine.Changed(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.layer = src.layer;
            g.tag = src.tag;
            g.active = src.active;
            Transform st = src.transform, t = src.transform is RectTransform ? g.MakeRect() : g.transform;
            map[src] = g;
            map[st] = t;
            t.ls = st.ls;
            if ((object)parent == null)
            {
                t.lp = st.position;
                t.lr = st.rotation;
            }
            else
            {
                t.lp = st.lp;
                t.lr = st.lr;
                t.par = parent;
                parent.children.Add(t);
            }
            for (int i = 1; i < src.comps.Count; i++) map[src.comps[i]] = g.Add(src.comps[i].GetType());
            foreach (Transform ch in st.children) CloneTree(ch.go, t, map);
            return g;
        }

        // Stand-in types copy every field; game scripts copy what Unity serializes (public or [SerializeField]).
        static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
            Type type = from.GetType();
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> l = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                {
                    bool all = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (all || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) l.Add(f);
                    }
                }
                fieldCache[type] = fields = l.ToArray();
            }
            foreach (FieldInfo f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v == null || v is string || v is Delegate || depth > 9) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                if (t.GetElementType().IsValueType) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                // Copies every instance field of a serializable class; Unity copies only public or
                // [SerializeField] fields that are not [NonSerialized].
                object n = RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null; b = b.BaseType)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                    }
                }
                return n;
            }
            // A dictionary or other unlisted reference value is shared with the original; Unity
            // does not serialize such fields.
            return v;
        }
    }
}
