// Stand-in for the maker's framework Vo (not published): VoSerializeMesh, a component that keeps its MeshFilter's
// mesh in its own serialized fields (SaveMesh) so that a copy of the object rebuilds the same mesh on Awake.
// Subclasses recolour the mesh in RebuildColors.
using UnityEngine;

namespace Vo
{
    public class VoSerializeMesh : VoBehaviour
    {
        public MeshFilter meshFilter;
        public MeshRenderer meshRenderer;

        [SerializeField] private Vector3[] savedVertices;
        [SerializeField] private int[] savedTriangles;
        [SerializeField] private Vector3[] savedNormals;
        [SerializeField] private Vector2[] savedUv;
        [SerializeField] private Color[] savedColors;

        public Mesh mesh => meshFilter != null ? meshFilter.sharedMesh : null;

        public virtual void Awake()
        {
            FindParts();
            if (meshFilter != null && savedVertices != null && savedVertices.Length > 0)
            {
                Mesh restored = new Mesh();
                restored.vertices = savedVertices;
                restored.triangles = savedTriangles ?? new int[0];
                if (savedNormals != null && savedNormals.Length == savedVertices.Length)
                {
                    restored.normals = savedNormals;
                }
                if (savedUv != null && savedUv.Length == savedVertices.Length)
                {
                    restored.uv = savedUv;
                }
                if (savedColors != null && savedColors.Length == savedVertices.Length)
                {
                    restored.colors = savedColors;
                }
                meshFilter.sharedMesh = restored;
            }
        }

        // The base finds the filter and renderer the colours go to.
        public virtual void RebuildColors()
        {
            FindParts();
        }

        public void SaveMesh()
        {
            Mesh current = mesh;
            if (current == null)
            {
                return;
            }
            savedVertices = current.vertices;
            savedTriangles = current.triangles;
            savedNormals = current.normals;
            savedUv = current.uv;
            savedColors = current.colors;
        }

        private void FindParts()
        {
            if (meshFilter == null)
            {
                meshFilter = GetComponent<MeshFilter>();
            }
            if (meshRenderer == null)
            {
                meshRenderer = GetComponent<MeshRenderer>();
            }
        }
    }
}
