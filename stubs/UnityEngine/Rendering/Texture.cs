// Stand-in for UnityEngine.Texture and Texture2D (Unity engine, not available here): image objects that keep their
// size; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        public int width
        {
            get => m_Width;
            protected set => m_Width = value;
        }

        public int height
        {
            get => m_Height;
            protected set => m_Height = value;
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        private Texture2D()
        {
        }
    }
}
