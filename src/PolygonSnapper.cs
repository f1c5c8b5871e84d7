/*
 * In the editor only, rounds every point of each PolygonCollider2D and EdgeCollider2D on this
 * object to the nearest multiple of snapIncrement, on every Update.
 */
using UnityEngine;

namespace BeastBreaker
{
    [ExecuteInEditMode]
    public class PolygonSnapper : MonoBehaviour
    {
        public int snapIncrement = 100;

        private void Update()
        {
            // Skipped in play mode so colliders are not changed at runtime.
            if (Application.isPlaying == true)
            {
                return;
            }

            PolygonCollider2D[] polygons = GetComponents<PolygonCollider2D>();
            
            foreach (var polygon in polygons)
            {
                Vector2[] snappedPoints = new Vector2[polygon.points.Length];
                
                for (int i = 0; i < polygon.points.Length; i++)
                {
                    // With an increment of 100, 149 becomes 100 and 151 becomes 200. Mathf.Round
                    // sends halves to the even number, so 150 becomes 200 and 250 also becomes
                    // 200.
                    snappedPoints[i] = new Vector2(
                        Mathf.Round(polygon.points[i].x / snapIncrement) * snapIncrement,
                        Mathf.Round(polygon.points[i].y / snapIncrement) * snapIncrement);
                }

                // Only path 0 is rewritten; any other paths of the polygon stay as they are.
                polygon.SetPath(0, snappedPoints);
            }

            EdgeCollider2D[] edges = GetComponents<EdgeCollider2D>();
            
            foreach (var edge in edges)
            {
                Vector2[] snappedPoints = new Vector2[edge.points.Length];
                
                for (int i = 0; i < edge.points.Length; i++)
                {
                    snappedPoints[i] = new Vector2(
                        Mathf.Round(edge.points[i].x / snapIncrement) * snapIncrement,
                        Mathf.Round(edge.points[i].y / snapIncrement) * snapIncrement);
                }

                edge.points = snappedPoints;
            }
        }
    }
}
