/*
 * Circle or pie-slice tile sampled every 6 degrees at up to 60 points, optionally stretched along
 * one axis; a full, unstretched circle gets a CircleCollider2D instead of a polygon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Tiles {

public class TileShape_Circle : TileShape
{
   private const float kCircleResolution = 60f;
   public float radius = 500f;
   [Range(0, 360)] public int degrees = 360;
   public float stretch;
   
   public override bool isValid { get { return radius > mortarSize; } }

   public override List<Vector2> GetLocalPath() {
      var path = new List<Vector2>();

      // Positive stretch widens x and negative stretch widens y: 0.5 scales the x radius by 1.5,
      // and -0.5 scales the y radius by 1.5.
      float stretchX = stretch > 0f ? stretch : 0f;
      float stretchY = stretch < 0f ? -stretch : 0f;

      float deg2rad = 0.01745329252f;
      float circleInterval = 360f / kCircleResolution;
      
      for (int i = 0; i < kCircleResolution; i++) {
         float d = i * circleInterval;
         // Once the angle passes degrees, the origin is added to close a wedge: 90 gives 16 rim
         // points (0 to 90) and then the center, and i > 1 keeps at least two rim points.
         if (d > degrees && i > 1) {
            path.Add(Vector2.zero);
            break;
         }

         float angle = d * deg2rad;
         var p = new Vector2(Mathf.Cos(angle) * radius * (1f + stretchX), Mathf.Sin(angle) * radius * (1f + stretchY));
         path.Add(p);
      }

      return path;
   }

   public override Collider2D CreateCollider() {
      if (stretch == 0f && degrees == 360) {
         var circle = gameObject.AddComponent<CircleCollider2D>();
         circle.radius = radius + (mortarSize * 0.5f);
         return circle;
      }
      return base.CreateCollider();
   }

   public override void OnDrawGizmos() {
      base.OnDrawGizmos();

      Gizmos.color = Color.clear;
      Gizmos.DrawSphere(transform.position, radius);
   }
}

}
