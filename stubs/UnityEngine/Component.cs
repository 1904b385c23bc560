// Stand-in for UnityEngine.Component and Behaviour, not Unity's code.
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return (Transform)go.comps[0]; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        // on = enabled; running = OnEnable sent and no OnDisable since; listed = in Engine's live list.
        internal bool on = true, awoken, started, running, listed;
        internal MethodInfo[] msgs;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (Engine.building == 0) Engine.Sync(this);
            }
        }
    }
}
