// Stand-in for UnityEngine.MeshFilter (Unity engine, not available here): holds the mesh a MeshRenderer shows.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }
    }
}
