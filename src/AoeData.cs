/*
 * Serializable settings for an area of effect: the prefab to spawn, when it triggers, and a step
 * interval that the inspector shows only for the StepInterval behavior.
 */
using DG.Tweening;
using System;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker
{
    [Serializable]
    public class AoeData
    {
        public AreaOfEffect prefab;
        public AoeBehavior behavior;
        [ShowIfEnum("behavior", new string[] { "StepInterval" })] public int stepInterval;

        public AoeData(AreaOfEffect prefab, AoeBehavior behavior = AoeBehavior.FirstBounce, int stepInterval = 0)
        {
            this.prefab = prefab;
            this.behavior = behavior;
            this.stepInterval = stepInterval;
        }
    }
}
