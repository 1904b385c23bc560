// Stand-in for the UnityEngine enums the game uses (only the values it names), not Unity's code.
namespace UnityEngine
{
    public enum KeyCode { Backspace, B, G, H, J, N, O, P, Q, U, Y, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Stationary }

    public enum Space { World, Self }

    public enum ForceMode { VelocityChange }

    public enum TextAnchor { UpperLeft }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
}
