// Not Unity's code: the stand-in engine that does Unity's part (frame loop, messages, Invoke, coroutines, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameStep = 1f / 30f;
        public static bool quitRequested;
        public static event Action<float, float> afterUpdate;
        public static event Action onReset;

        internal class Inv
        {
            public MonoBehaviour b;
            public MethodInfo m;
            public double due;
            public float rate;
            public bool dead;
        }

        internal static int building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Inv> invokes = new List<Inv>();
        static List<Behaviour> live = new List<Behaviour>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        static bool dirty;
        static double fixedAcc;

        const int AWAKE = 0, ONENABLE = 1, START = 2, FIXED = 3, UPDATE = 4, LATE = 5, ONDISABLE = 6, ONGUI = 7;
        static readonly string[] msgNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnGUI" };
        static Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
        static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset(string dataPath)
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear();
            live.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            building = 0;
            dirty = false;
            fixedAcc = 0;
            quitRequested = false;
            SceneManager.next = null;
            SceneManager.active = "";
            Time.Reset();
            Input.Clear();
            Screen.SetResolution(1080, 1920, true);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
            onReset?.Invoke();
        }

        public static void Frame()
        {
            // Every frame advances by a fixed step, 1/captureFramerate or else frameStep, unlike
            // Unity, which measures real elapsed time when captureFramerate is 0. With the 1/30
            // default and timeScale 0.5, deltaTime is 1/60 while unscaledDeltaTime stays 1/30.
            float step = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : frameStep;
            float dt = step * Time.timeScale;
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = dt;
            Time.t += dt;
            Time.level += dt;
            Time.real += step;
            StartNew();
            fixedAcc += dt;
            // Fixed steps catch up with no maximumDeltaTime cap, unlike Unity. The 1e-6 slack
            // keeps float rounding from dropping a step when fixedDeltaTime equals the frame step.
            while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Pass(FIXED);
                Physics.Simulate(Time.fixedDeltaTime);
                StartNew();
            }
            Time.deltaTime = dt;
            Pass(UPDATE);
            RunInvokes();
            RunRoutines();
            afterUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            Pass(LATE);
            while (doomed.Count > 0)
            {
                Object[] a = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in a) Kill(o);
            }
            if (SceneManager.next != null) Load();
            Purge();
            Input.EndFrame();
        }

        // Start before a behaviour's first FixedUpdate or Update, also for one created by another's Start this frame.
        static void StartNew()
        {
            for (int i = 0; i < live.Count; i++)
            {
                Behaviour b = live[i];
                if (!b.started && b.running && !b.pending)
                {
                    b.started = true;
                    Call(b, START);
                }
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void RunSeconds(float unscaled)
        {
            double end = Time.real + unscaled - 1e-6;
            while (Time.real < end) Frame();
        }

        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            SetAsset(g, true);
            return g;
        }

        public static List<GameObject> SceneObjects() { return objects.FindAll(g => !g.destroyed); }

        /// <summary>
        /// OnGUI runs only when this is called, never from Frame, unlike Unity, which calls it
        /// every frame; the result is what GUI.labels holds afterwards.
        /// </summary>
        public static List<string> RunOnGUI()
        {
            GUI.labels.Clear();
            for (int i = 0, n = live.Count; i < n; i++)
            {
                Behaviour b = live[i];
                if (b.msgs[ONGUI] != null && b.running && !b.pending) Call(b, ONGUI);
            }
            return new List<string>(GUI.labels);
        }

        /// <summary>
        /// Focus and pause messages come only from this call and both derive from one flag, with
        /// pause as !focus, whereas Unity sends them itself when the app's state changes.
        /// </summary>
        public static void ApplicationFocus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
            Broadcast("OnApplicationPause", !focus);
        }

        static void Broadcast(string method, object arg)
        {
            for (int i = 0, n = live.Count; i < n; i++)
            {
                Behaviour b = live[i];
                if (b.running && !b.pending) Send(b, method, arg);
            }
        }

        // Sends a message (by name, public or private, with arg or without parameters) to every component of go.
        public static void SendMessage(GameObject go, string method, object arg)
        {
            // An object with no matching method gets no error here, unlike Unity's SendMessage,
            // which by default logs one.
            foreach (Component c in go.comps.ToArray()) if (!c.pending) Send(c, method, arg);
        }

        static void Send(Component c, string method, object arg)
        {
            MethodInfo m = Method(c.GetType(), method);
            if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (x.Name == name && x.GetParameters().Length <= 1)
                    {
                        m = x;
                        break;
                    }
                }
            }
            return methodCache[(type, name)] = m;
        }

        static void Call(Behaviour b, int k)
        {
            MethodInfo m = b.msgs[k];
            if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static void Pass(int k)
        {
            for (int i = 0, n = live.Count; i < n; i++)
            {
                Behaviour b = live[i];
                if (b.msgs[k] != null && b.started && b.running && !b.pending) Call(b, k);
            }
        }

        internal static void Register(Behaviour b)
        {
            if (!msgCache.TryGetValue(b.GetType(), out b.msgs))
            {
                b.msgs = new MethodInfo[msgNames.Length];
                for (int i = 0; i < msgNames.Length; i++) b.msgs[i] = Method(b.GetType(), msgNames[i]);
                msgCache[b.GetType()] = b.msgs;
            }
            if (b.go.asset || b.listed) return;
            b.listed = true;
            live.Add(b);
        }

        // Brings a behaviour's messages in line with its state: Awake once when first active, then OnEnable/OnDisable.
        internal static void Sync(Behaviour b)
        {
            if (b.destroyed) return;
            bool act = !b.pending && !b.go.asset && b.go.activeInHierarchy;
            if (!act) (b as MonoBehaviour)?.StopRoutines();
            if (act && !b.awoken)
            {
                b.awoken = true;
                Call(b, AWAKE);
                act = !b.pending && !b.go.asset && b.go.activeInHierarchy;
            }
            bool want = act && b.on;
            if (want == b.running) return;
            b.running = want;
            Call(b, want ? ONENABLE : ONDISABLE);
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
            foreach (Transform t in g.transform.children.ToArray()) SyncTree(t.go);
        }

        internal static void Changed(GameObject g)
        {
            if (building == 0) SyncTree(g);
        }

        internal static void Reparented(GameObject g)
        {
            Transform p = g.transform.par;
            bool asset = (object)p != null && p.go.asset;
            if (asset != g.asset) SetAsset(g, asset);
            Changed(g);
        }

        static void SetAsset(GameObject g, bool asset)
        {
            g.asset = asset;
            if (asset)
            {
                int i = objects.LastIndexOf(g);
                if (i >= 0) objects.RemoveAt(i);
                dirty = true;
            }
            else
            {
                objects.Add(g);
                foreach (Component c in g.comps) if (c is Behaviour b) Register(b);
            }
            foreach (Transform t in g.transform.children) SetAsset(t.go, asset);
        }

        internal static void Destroy(Object o)
        {
            // A Transform is ignored without any error, whereas Unity logs one. As in Unity, the
            // actual removal waits for the end of the frame, after LateUpdate, where Kill runs.
            if (o == null || o.pending || o is Transform) return;
            if (o is GameObject g) MarkPending(g);
            o.pending = true;
            doomed.Add(o);
        }

        static void MarkPending(GameObject g)
        {
            g.pending = true;
            foreach (Component c in g.comps) c.pending = true;
            foreach (Transform t in g.transform.children) MarkPending(t.go);
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform t in g.transform.children) Collect(t.go, all);
        }

        // The real destruction: OnDisable first, then the object (a GameObject with its whole subtree) reads as null.
        static void Kill(Object o)
        {
            // Only OnDisable is sent and OnDestroy never is, unlike Unity, which calls OnDestroy
            // on destroyed behaviours whose object had been active.
            if (o.destroyed) return;
            dirty = true;
            if (o is GameObject g)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(g, all);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.comps.ToArray())
                    {
                        if (c is Behaviour b && b.running)
                        {
                            b.running = false;
                            Call(b, ONDISABLE);
                        }
                    }
                }
                Transform p = g.transform.par;
                if ((object)p != null) p.children.Remove(g.transform);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps)
                    {
                        c.destroyed = true;
                        (c as MonoBehaviour)?.StopRoutines();
                    }
                }
                return;
            }
            if (o is Behaviour bh && bh.running)
            {
                bh.running = false;
                Call(bh, ONDISABLE);
            }
            o.destroyed = true;
            if (o is Component co)
            {
                co.go.comps.Remove(co);
                (co as MonoBehaviour)?.StopRoutines();
            }
        }

        static void Load()
        {
            string name = SceneManager.next;
            SceneManager.next = null;
            foreach (GameObject g in objects.ToArray()) if ((object)g.transform.par == null && !g.ddol) Kill(g);
            Purge();
            SceneManager.active = name;
            Time.level = 0;
            building++;
            try
            {
                SceneManager.builders[name]();
            }
            finally
            {
                building--;
            }
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Component c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
            }
        }

        static void Purge()
        {
            invokes.RemoveAll(v => v.dead || v.b.destroyed);
            routines.RemoveAll(c => c.done);
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(g => g.destroyed);
            live.RemoveAll(b =>
            {
                bool gone = b.destroyed || b.go.asset;
                if (gone) b.listed = false;
                return gone;
            });
        }

        internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
            else invokes.Add(new Inv { b = b, m = m, due = Time.t + time, rate = rate });
        }

        static void RunInvokes()
        {
            for (int i = 0, n = invokes.Count; i < n; i++)
            {
                Inv v = invokes[i];
                while (!v.dead && v.due <= Time.t)
                {
                    if (v.b.destroyed || v.b.pending)
                    {
                        v.dead = true;
                        break;
                    }
                    if (v.rate > 0) v.due += v.rate;
                    else v.dead = true;
                    v.m.Invoke(v.b, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            invokes.RemoveAll(v => v.dead);
        }

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e)
        {
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { e = e, owner = b };
            (b.routines ??= new List<Coroutine>()).Add(c);
            routines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time, a Coroutine its end.
        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.wait = null;
            c.until = 0;
            bool more = false;
            try
            {
                more = c.e.MoveNext();
            }
            finally
            {
                if (!more)
                {
                    c.done = true;
                    c.owner.routines.Remove(c);
                }
            }
            if (!more) return;
            // Any other yielded value, a nested IEnumerator included, just waits one frame. Unity
            // instead runs a nested IEnumerator as a coroutine and gives WaitForEndOfFrame or
            // WaitForFixedUpdate their own timing.
            if (c.e.Current is WaitForSeconds w) c.until = Time.t + w.seconds;
            else c.wait = c.e.Current as Coroutine;
        }

        static void RunRoutines()
        {
            for (int i = 0, n = routines.Count; i < n; i++)
            {
                Coroutine c = routines[i];
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.pending || !c.owner.go.activeInHierarchy) c.owner.StopRoutines();
                else if (c.frame != Time.frameCount && (c.wait == null || c.wait.done) && c.until <= Time.t) Step(c);
            }
            routines.RemoveAll(c => c.done);
        }
    }
}
