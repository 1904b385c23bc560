// Stand-in for SleekRender's post-process component and settings asset; not SleekRender's code.
using UnityEngine;

namespace SleekRender
{
    public class SleekRenderPostProcess : MonoBehaviour
    {
        public SleekRenderSettings settings;
    }

    public class SleekRenderSettings : Object
    {
        public bool vignetteEnabled;
    }
}
