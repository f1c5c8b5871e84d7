// Stand-in for UnityEngine's BoxCollider2D (Unity engine, not available here): a rectangle of the given size
// centred on the transform, turned and scaled with it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override Shape2D GetWorldShape()
        {
            // The box is always centred on the transform; Unity also shifts it by offset.
            var hx = m_Size.x * 0.5f;
            var hy = m_Size.y * 0.5f;
            var corners = new[]
            {
                WorldPoint(new Vector2(-hx, -hy)),
                WorldPoint(new Vector2(hx, -hy)),
                WorldPoint(new Vector2(hx, hy)),
                WorldPoint(new Vector2(-hx, hy)),
            };
            return Shape2D.Polygon(new List<Vector2[]> { corners });
        }
    }
}
