// Stand-in for UnityEngine's PolygonCollider2D (Unity engine, not available here): one or more closed paths of
// local points; a point is inside when it is inside an odd number of paths (so inner paths make holes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        [Serializable]
        private class Path
        {
            public Vector2[] points = new Vector2[0];
        }

        [SerializeField]
        private List<Path> m_Paths = new List<Path> { new Path() };

        // Path 0's points, a copy (as Unity returns); setting them makes the collider that single path.
        public Vector2[] points
        {
            get => m_Paths.Count > 0 ? (Vector2[])m_Paths[0].points.Clone() : new Vector2[0];
            set => m_Paths = new List<Path> { new Path { points = (Vector2[])value.Clone() } };
        }

        public int pathCount
        {
            get => m_Paths.Count;
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                var paths = new List<Path>();
                for (var i = 0; i < value; i++)
                    paths.Add(i < m_Paths.Count ? m_Paths[i] : new Path());
                m_Paths = paths;
            }
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index < 0 || index >= m_Paths.Count)
                throw new ArgumentOutOfRangeException(nameof(index), "Path index " + index + " is out of range (pathCount " + m_Paths.Count + ").");
            var paths = new List<Path>(m_Paths);
            paths[index] = new Path { points = (Vector2[])points.Clone() };
            m_Paths = paths;
        }

        internal override Shape2D GetWorldShape()
        {
            var worldPaths = new List<Vector2[]>();
            foreach (var path in m_Paths)
            {
                var world = new Vector2[path.points.Length];
                for (var i = 0; i < world.Length; i++)
                    world[i] = WorldPoint(path.points[i]);
                worldPaths.Add(world);
            }
            return Shape2D.Polygon(worldPaths);
        }
    }
}
