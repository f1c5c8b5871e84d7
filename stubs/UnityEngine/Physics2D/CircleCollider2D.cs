// Stand-in for UnityEngine's CircleCollider2D (Unity engine, not available here): a circle around the transform's
// position, its radius scaled by the larger of the transform's x and y scale (as Unity does).
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        internal override Shape2D GetWorldShape()
        {
            var scale = transform.lossyScale;
            var worldRadius = m_Radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            // Unity also shifts the centre by offset.
            return Shape2D.Circle(WorldPoint(Vector2.zero), worldRadius);
        }
    }
}
