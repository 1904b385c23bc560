// Stand-in for UnityEngine.ScriptableObject (a plain asset object), not Unity's code.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
