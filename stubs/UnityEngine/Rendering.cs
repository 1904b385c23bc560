// Stand-in for UnityEngine's renderers, meshes, materials and textures (state only, nothing is drawn), not Unity's code.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material(string name) { this.name = name; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;

        /// <summary>
        /// The body is empty here, so vertices, triangles and uv keep their values, unlike Unity,
        /// where Clear empties the mesh data.
        /// </summary>
        public void Clear() { }

        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        Mesh m;

        public Mesh mesh
        {
            get { if (m == null) m = new Mesh(); return m; }
            set { m = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
        public Rendering.ShadowCastingMode shadowCastingMode;
    }

    public class LineRenderer : Renderer
    {
        public void SetVertexCount(int count) { }
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { }
    }
}
