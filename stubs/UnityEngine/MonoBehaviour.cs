// Stand-in for UnityEngine.MonoBehaviour (Invoke by name, coroutines), Coroutine and WaitForSeconds, not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> routines;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke()
        {
            foreach (Engine.Inv v in Engine.invokes) if (ReferenceEquals(v.b, this)) v.dead = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }

        internal void StopRoutines()
        {
            if (routines == null) return;
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator e;
        internal MonoBehaviour owner;
        internal Coroutine wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
