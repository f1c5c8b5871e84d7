/*
 * Game-wide tuning asset reached through GameSettings.I, which SettingsManager loads on first use.
 * It holds the base collision rule, the avatar and damage masks, the block clearing rule, the step
 * size used to turn steps into distance, and timing factors.
 */
using BeastBreaker;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    // Static shortcut
    public static GameSettings I => SettingsManager.I.Game;

    [Header("Collision")]
    public CollisionModifier baseCollision = null;
    public LayerMask avatarCollisionMask = 0;
    public LayerMask damageCollisionMask = 0;

    [Header("Logic")]
    public bool removeBlockAtEndOfTurn;

    [Header("Numbers")]
    public float stepSize = 100;
    public float secondsPerSecond = 1.5f;
    public float secondsSpeedUp = 0.5f;
}
