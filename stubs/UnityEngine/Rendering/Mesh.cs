// Stand-in for UnityEngine.Mesh (Unity engine, not available here): vertices, triangles, normals, uvs and colours
// (the array properties hand out copies, as Unity does); nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private int[] m_Triangles = new int[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_Uv = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set => m_Triangles = value == null ? new int[0] : (int[])value.Clone();
        }

        public Vector3[] normals
        {
            get => (Vector3[])m_Normals.Clone();
            set => m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone();
        }

        public Vector2[] uv
        {
            get => (Vector2[])m_Uv.Clone();
            set => m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone();
        }

        public Color[] colors
        {
            get => (Color[])m_Colors.Clone();
            set => m_Colors = value == null ? new Color[0] : (Color[])value.Clone();
        }

        // Hands the data to the graphics card in Unity; nothing to do here.
        public void UploadMeshData(bool markNoLongerReadable)
        {
        }
    }
}
