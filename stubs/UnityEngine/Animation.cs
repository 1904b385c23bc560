// Stand-in for UnityEngine.Animation (state only: the clip played and per-clip speed), not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public string playing;
        Dictionary<string, AnimationState> states;

        public void Play(string name) { playing = name; }

        public AnimationState this[string name]
        {
            get
            {
                if (states == null) states = new Dictionary<string, AnimationState>();
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }
    }
}
