using System;
using UnityEngine;

namespace BeastBreaker.Animation
{
    /// <summary>
    /// Mirrors a rig's constrained transform horizontally and/or vertically, each frame after the animation,
    /// by setting the sign of its local scale's x and y.
    /// </summary>
    public class FlipConstraint : MonoBehaviour
    {
        [Serializable]
        public class FlipConstraintData
        {
            [Tooltip("The transform to flip; this object's own transform when empty")]
            public Transform constrainedObject;
            public bool flipHorizontal;
            public bool flipVertical;
        }

        public FlipConstraintData data = new FlipConstraintData();

        void LateUpdate()
        {
            var target = data.constrainedObject != null ? data.constrainedObject : transform;
            var scale = target.localScale;
            target.localScale = new Vector3(
                Mathf.Abs(scale.x) * (data.flipHorizontal ? -1f : 1f),
                Mathf.Abs(scale.y) * (data.flipVertical ? -1f : 1f),
                scale.z);
        }
    }
}
