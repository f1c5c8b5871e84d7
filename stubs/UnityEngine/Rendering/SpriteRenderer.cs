// Stand-in for UnityEngine.SpriteRenderer (Unity engine, not available here): keeps its sprite, colour, flips and
// size; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;
        [SerializeField] private bool m_FlipY;
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public bool flipX
        {
            get => m_FlipX;
            set => m_FlipX = value;
        }

        public bool flipY
        {
            get => m_FlipY;
            set => m_FlipY = value;
        }

        /// <summary>
        /// Only stored here, while Unity uses size to draw sliced or tiled sprites; this stub has
        /// no draw mode.
        /// </summary>
        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }
}
