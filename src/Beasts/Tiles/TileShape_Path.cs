/*
 * Free-form tile outline built from editable points. A point with nonzero z turns the edge to the
 * next point, wrapping from last to first, into a Bezier curve of 20 samples, with z as the handle
 * tilt in degrees. Helpers map a sampled path index back to its point, measure an edge in world
 * units, move the pivot without moving the shape, and estimate a radius from the bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Tiles {

/// <summary>
/// A tile can simply be a 2D path defined by points
/// </summary>
public class TileShape_Path : TileShape
{
   public List<Vector3> pathPoints;

   public override bool isValid { get { return pathPoints != null && pathPoints.Count > 0; } }

   /// <summary>
   /// The default shape is a 200 by 200 square around the pivot.
   /// </summary>
   private void Reset() {
      pathPoints = new List<Vector3>();
      pathPoints.Add(new Vector3(-100f, -100f));
      pathPoints.Add(new Vector3(-100f, 100f));
      pathPoints.Add(new Vector3(100f, 100f));
      pathPoints.Add(new Vector3(100f, -100f));
   }

   public const int kBezierPoints = 20;
   
   public override List<Vector2> GetLocalPath() {
      var path = new List<Vector2>();
      for (int i = 0; i < pathPoints.Count; i++) {
         // A curved point contributes its 20 samples, start point included; the end point comes
         // from the next entry.
         if(pathPoints[i].z != 0f) {
            path.AddRange(GetBezierCurve(i));
         } else {
            path.Add(pathPoints[i]);
         }
      }
      return path;
   }

   public override Vector2 GetCenter() {
      return VoHelp2D.GetCenter(GetPath());
   }

   public void Recenter(Vector3 newGlobalCenter) {
      // recalculate all the points and offset our position
      newGlobalCenter.z = 0f;
      var offset = (Vector2)transform.InverseTransformPoint(newGlobalCenter);

      for (int i = 0; i < pathPoints.Count; i++) {
         pathPoints[i] -= (Vector3)offset;
      }
      
      transform.position = newGlobalCenter;
   }

   public List<Vector2> GetBezierCurve(int index) {
      var path = new List<Vector2>();

      Vector4 a = pathPoints[index];
      Vector4 b = pathPoints[VoHelp.WrapCount(index + 1, pathPoints.Count)];
      Vector2 s = a;
      Vector2 e = b;
      
      path.Add(s);
      
      // Handles sit half the chord length from each end, turned by z off the chord: for z 30 on a
      // chord heading 0 degrees, the start handle points to 30 and the end handle to 150, giving a
      // symmetric bulge.
      float r = VoHelp2D.GetAngle(e - s);
      float ea = VoHelp.WrapAngle(a.z + r);
      float sa = VoHelp.WrapAngle(-a.z + (r + 180f));
      float sl = (e - s).magnitude;
      Vector2 sc = s + VoHelp2D.GetVector(ea, sl * 0.5f);
      Vector2 ec = e + VoHelp2D.GetVector(sa, sl * 0.5f);

      float inc = 1f / kBezierPoints;
      for (int i = 1; i < kBezierPoints; i++) {
         float t = i * inc;
         path.Add(VoHelp2D.EvalBezier(t, s, sc, ec, e));
      }

      return path;
   }

   /// <summary>
   /// For points plain, curved, plain the running counts are 1, 21 and 22: index 0 maps to 0,
   /// indices 1 to 20 map to 1, index 21 maps to 2, and larger indices map to the last point.
   /// </summary>
   public int PathIndexToPointIndex(int pathIndex) {
      int pts = 0;
      for (int i = 0; i < pathPoints.Count; i++) {
         if (pathPoints[i].z != 0f) {
            pts += kBezierPoints;
         } else {
            pts++;
         }
         if (pathIndex < pts) {
            return i;
         }
      }
      return pathPoints.Count - 1;
   }

   public float GetEdgeLength(int pointIndex) {
      var points = new List<Vector2>();
      var p0 = pathPoints[pointIndex];
      
      if (p0.z == 0f) {
         points.Add(transform.TransformPoint(p0));
      } else {
         points.AddRange(GetBezierCurve(pointIndex));
         for (int i = 0; i < points.Count; i++) {
            points[i] = transform.TransformPoint(points[i]);
         }
      }
      
      points.Add(transform.TransformPoint(pathPoints[VoHelp.WrapCount(pointIndex + 1, pathPoints.Count)]));

      float length = 0f;
      for (int i = 0; i < points.Count - 1; i++) {
         length += (points[i] - points[i + 1]).magnitude;
      }
      
      return length;
   }

   public override void OnDrawGizmos() {
      base.OnDrawGizmos();

      if (GetPath().Count == 0) {
         return;
      }
      
      Gizmos.color = Color.clear;
      Gizmos.DrawSphere(VoHelp2D.GetCenter(GetPath()), GetRadius() * 0.5f);
   }

   // based off the bounds of the shape
   public float GetRadius() {
      Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
      Vector2 max = new Vector2(float.MinValue, float.MinValue);
      foreach (var p in GetLocalPath()) {
         min.x = Mathf.Min(min.x, p.x);
         min.y = Mathf.Min(min.y, p.y);
         max.x = Mathf.Max(max.x, p.x);
         max.y = Mathf.Max(max.y, p.y);
      }

      return Mathf.Max(max.x - min.x, max.y - min.y) * 0.5f;
   }
}

}
