// Stand-in for UnityEngine.ParticleSystem (state only, nothing is emitted), not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public void Play() { }
        public void Stop() { }
    }
}
