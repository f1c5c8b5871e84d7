/*
 * Shapes an area of effect as a triangle: three world points are turned into the area's local
 * space and used both as the mesh outline and as the collider path, so what is drawn matches what
 * is hit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Battle
{    
    [RequireComponent(typeof(AreaOfEffect))]
    public class TrigonAreaOfEffect : MonoBehaviour
    {
        public AreaOfEffect aoe { get; private set; }
        public MeshGenerator meshGenerator;
        public PolygonCollider2D polyCollider;



        private void Awake()
        {
            aoe = GetComponent<AreaOfEffect>();
        }


        public void SetPoints(List<Vector3> worldPoints)
        {
            // A wrong count is only logged; with more than three points only the first three are
            // used, and fewer make the loop below index past the list and throw.
            if (worldPoints.Count != 3)
            {
                Debug.LogError($"Expecting 3 points, got {worldPoints.Count}");
            }

            List<Vector2> convertedPoints = new List<Vector2>();

            for (int i = 0; i < 3; i++)
            {
                convertedPoints.Add(aoe.transform.InverseTransformPoint(worldPoints[i]));
            }

            meshGenerator.outline = convertedPoints;
            meshGenerator.Generate();
            polyCollider.SetPath(0, convertedPoints.ToArray());
        }
    }
}
