/*
 * Carries one aim preview's path, width, bounce, leftover distance, area-of-effect and ability
 * settings from the aim calculation to the view that draws it.
 */
using BeastBreaker.Player.Ability;
using UnityEngine;

namespace BeastBreaker.Player
{
    public class AimData
    {
        public bool hasMovement => start != end;
        public Vector2 start;
        public Vector2 end;
        public Vector2 startDir;
        public Vector2 endDir;
        
        public float radius;

        public bool doesBounce;
        public float remainingDist;
        
        public AoeData aoeData;
        public bool isSolid;

        public PlayerAbility ability;
    }
}
