// Stand-in for UnityEngine.MeshRenderer (Unity engine, not available here): a renderer of its MeshFilter's mesh,
// keeping an extra vertex-stream mesh when given one; nothing is drawn.
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_AdditionalVertexStreams;

        public Mesh additionalVertexStreams
        {
            get => m_AdditionalVertexStreams;
            set => m_AdditionalVertexStreams = value;
        }
    }
}
