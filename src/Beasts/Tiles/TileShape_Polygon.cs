/*
 * Regular polygon tile with its sides as vertices on a circle of radius, the first at angle 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Tiles {

public class TileShape_Polygon : TileShape
{
   private const float kCircleResolution = 60f;
   [Range(3, 12)] public int sides = 6;
   public float radius = 50f;

   public override bool isValid { get { return radius > mortarSize; } }

   public override List<Vector2> GetLocalPath() {
      var path = new List<Vector2>();

     // Vertices are evenly spaced, so 6 sides give 60-degree steps.
     float circleInterval = 360f / sides;
      
      for (int i = 0; i < sides; i++) {
         path.Add(VoHelp2D.GetVector(circleInterval * i, radius));
      }

      return path;
   }

   public override void OnDrawGizmos() {
      base.OnDrawGizmos();
      
      Gizmos.color = Color.clear;
      Gizmos.DrawSphere(transform.position, radius);
   }
}

}
