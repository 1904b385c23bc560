// Stand-in for UnityEngine.Camera (projection math only, nothing is rendered), not Unity's code.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)Screen.width / Screen.height, h = orthographicSize;
            if (!orthographic) h = p.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            // The whole screen serves as the viewport here, whereas Unity maps into the camera's
            // pixel rect, which can cover only part of the screen.
            return new Vector3((p.x / (h * aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
        }
    }
}
