// Stand-in for UnityEngine.GameObject (components, activation through the hierarchy, lookups), not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list led by the Transform; the lookups below are narrower than
    /// Unity's.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true, asset, ddol;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            comps.Add(new Transform { go = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.par) if (!t.go.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Changed(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> l = new List<T>();
            if (activeInHierarchy) Collect(this, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> l)
        {
            foreach (Component c in g.comps) if (c is T t) l.Add(t);
            foreach (Transform ch in g.transform.children) if (ch.go.active) Collect(ch.go, l);
        }

        public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

        internal Component Add(Type type)
        {
            if (type == typeof(RectTransform)) return MakeRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is Behaviour b)
            {
                Engine.Register(b);
                if (Engine.building == 0) Engine.Sync(b);
            }
            return c;
        }

        // A RectTransform takes the place of the Transform, keeping pose, parent and children.
        internal RectTransform MakeRect()
        {
            Transform old = transform;
            if (old is RectTransform r) return r;
            RectTransform n = new RectTransform { go = this, par = old.par, children = old.children, lp = old.lp, lr = old.lr, ls = old.ls };
            if ((object)old.par != null) old.par.children[old.par.children.IndexOf(old)] = n;
            foreach (Transform ch in n.children) ch.par = n;
            comps[0] = n;
            old.destroyed = true;
            return n;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also treats a name containing '/' as a
            // path through the hierarchy.
            foreach (GameObject g in Engine.objects) if (g.name == name && !g.destroyed && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object carries gives null here, even if the tag is undefined; Unity
            // throws for a tag not defined in the Tag Manager.
            foreach (GameObject g in Engine.objects) if (g.tag == tag && !g.destroyed && g.activeInHierarchy) return g;
            return null;
        }
    }
}
