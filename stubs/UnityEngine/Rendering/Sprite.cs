// Stand-in for UnityEngine.Sprite (Unity engine, not available here): a rectangle of a texture with a pivot and a
// pixels-per-unit scale, from which its bounds in local units follow.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        private Sprite()
        {
        }

        // pivot is normalised (0..1 over the rectangle), as Unity's Sprite.Create takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = Vector2.Scale(pivot, rect.size),
                m_PixelsPerUnit = pixelsPerUnit
            };
        }

        public Texture2D texture => m_Texture;

        public Rect rect => m_Rect;

        // In pixels from the rectangle's bottom-left corner.
        public Vector2 pivot => m_Pivot;

        public float pixelsPerUnit => m_PixelsPerUnit;

        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
