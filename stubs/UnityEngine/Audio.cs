// Stand-in for UnityEngine's audio classes (state only, no sound), not Unity's code.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch;
        public bool ignoreListenerVolume;
        bool playing, paused;

        /// <summary>
        /// True until Stop or Pause, unlike Unity, where it ends with the clip.
        /// </summary>
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }
    }
}
