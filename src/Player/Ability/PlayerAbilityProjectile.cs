/*
 * Holds the serialized settings PlayerAbility reads when spawning or driving projectiles: the
 * prefab, how many to fire and how far apart, AoE data, lifetime after the ability, step count,
 * speed scaling, firing delay and bouncing.
 */
using BeastBreaker.Resources;
using System;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    [Serializable]
    public class PlayerAbilityProjectile
    {
        public Projectile prefab;
        public ProjectileRepeatMode repeatMode;
        [ShowIfEnum("repeatMode", "Fixed")]
        public int repeatCount;
        [ShowIfEnum("repeatMode", "Fixed", "Actions", "WeaponResource")]
        public float delayPerRepeat;
        public ProjectileAngleShape angleShape;
        [ShowIfEnum("angleShape", "Cone")]
        public float angleBetweenProjectiles;
        [Header("Area of Effect")]
        public bool isAoe;
        [ShowIfBool("isAoe")]
        public AoeData aoeData;
        public bool doesModifyCollision;
        [ShowIfBool("doesModifyCollision")]
        public CollisionModifier collisionModifier;
        /// <summary>
        /// When false, projectiles that moved at least one step survive OnAvatarAbilityUnready.
        /// </summary>
        public bool destroyWhenDone = true;
        [Header("Movement")]
        public int baseSteps = 5;
        [Tooltip("Multiplies the projectile's speed by an amount.\nex. 0.5 is half speed, 2.0 is double speed")]
        public float speedMultiplier = 1f;
        [Tooltip("How many seconds to wait before firing")]
        public float shootDelay = 0.1f;
        /// <summary>
        /// When false, a projectile is stopped at its first impact.
        /// </summary>
        public bool doesBounce = true;
    }
}
