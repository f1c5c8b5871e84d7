/*
 * Capsule tile: two 60-point half circles of radius, one around the origin and one raised by
 * length along local y, joined into a single outline.
 */
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Tiles {
public class TileShape_Line : TileShape
{
   private const float kCircleResolution = 60f;
   public float radius = 100f;
   public float length = 500f;
   
   public override bool isValid { get { return radius > mortarSize; } }

   public override List<Vector2> GetLocalPath() {
      var path = new List<Vector2>();

      float circleInterval = 360f / kCircleResolution;
      
      for (int i = 0; i < kCircleResolution; i++) {
         // Samples up to 180 degrees circle the raised end; the rest circle the origin.
         var start = i > (kCircleResolution * 0.5) ? Vector2.zero : Vector2.up * length;
         path.Add(start + VoHelp2D.GetVector(circleInterval * i, radius));
      }

      return path;
   }

   public override void OnDrawGizmos() {
      base.OnDrawGizmos();
   }
}

}
