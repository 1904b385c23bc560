// Stand-in for UnityEngine.Animation (nothing is animated), not Unity's code.
namespace UnityEngine
{
    public class AnimationState
    {
        public float speed;
    }

    public class Animation : Behaviour
    {
        public void Play(string name) { }

        public AnimationState this[string name] { get { return new AnimationState(); } }
    }
}
