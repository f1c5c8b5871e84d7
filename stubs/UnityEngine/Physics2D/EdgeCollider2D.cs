// Stand-in for UnityEngine's EdgeCollider2D (Unity engine, not available here): an open chain of edges through
// local points, with no inside.
namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        // A copy of the points (as Unity returns); Unity ignores a chain of fewer than two points.
        public Vector2[] points
        {
            get => (Vector2[])m_Points.Clone();
            set
            {
                if (value == null || value.Length < 2)
                {
                    Debug.LogWarning("EdgeCollider2D needs at least two points.");
                    return;
                }
                m_Points = (Vector2[])value.Clone();
            }
        }

        internal override Shape2D GetWorldShape()
        {
            var world = new Vector2[m_Points.Length];
            for (var i = 0; i < world.Length; i++)
                world[i] = WorldPoint(m_Points[i]);
            return Shape2D.Chain(world);
        }
    }
}
