// The example host's prefab builder for player abilities (it plays the part of Unity's prefab assets): the helpers
// that lay out an ability prefab as a designer does in Unity: the PlayerAbility with its AbilityData and projectile
// data on the root, one child per PlayerAbilityEvent, and under each event one child per effect, its conditions on
// the same object (PlayerAbilityEffect.Initialize reads them with GetComponents).
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Player.Ability;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        // An ability prefab's root with its AbilityData, registered under the key the AbilityData's battlePrefab names
        // (Assets/Battle/PlayerAbilities/{weapon}/{name}.prefab). With a parent, the ability is part of that prefab
        // (a consumable's) instead. Its variables ([steps], [damage], ...) are read from the first event's first
        // effect onward, and every effect asked before the one that knows a variable logs a warning, so the effect
        // that a description names comes first.
        private static T NewAbility<T>(string weapon, string displayName, AbilityMovementType movement, int chargeCost,
            int steps, Color color, string effectDescription, string impactDescription, GameObject parent = null)
            where T : PlayerAbility
        {
            string prefabName = displayName.Replace(" ", "");
            string key = "Assets/Battle/PlayerAbilities/" + weapon + "/" + prefabName + ".prefab";

            AbilityData data = ScriptableObject.CreateInstance<AbilityData>();
            data.name = prefabName;
            data.displayName = displayName;
            data.effectDescription = effectDescription;
            data.impactDescription = impactDescription;
            data.icon = null;
            data.bgColor = color;
            data.battlePrefab = parent == null ? new AssetReference(key) : null;

            GameObject root = EngineHost.CreatePrefab(prefabName, parent != null ? parent.transform : null);
            T ability = root.AddComponent<T>();
            ability.abilityData = data;
            ability.baseChargeCost = chargeCost;
            ability.movementType = movement;
            ability.projectileData = new PlayerAbilityProjectile
            {
                prefab = null,
                repeatMode = ProjectileRepeatMode.None,
                repeatCount = 1,
                delayPerRepeat = 0f,
                angleShape = ProjectileAngleShape.None,
                angleBetweenProjectiles = 0f,
                isAoe = false,
                aoeData = new AoeData(null, AoeBehavior.None),
                doesModifyCollision = false,
                collisionModifier = new CollisionModifier { layers = new List<GameLayer>() },
                destroyWhenDone = true,
                baseSteps = steps,
                speedMultiplier = 1f,
                shootDelay = 0.1f,
                doesBounce = true
            };

            if (parent == null)
            {
                EngineHost.RegisterAsset(key, root);
            }
            return ability;
        }

        // A child of the ability holding one event component; its effects go under it.
        private static GameObject AddEvent<TEvent>(PlayerAbility ability, string name) where TEvent : PlayerAbilityEvent
        {
            GameObject eventObject = EngineHost.CreatePrefab(name, ability.transform);
            eventObject.AddComponent<TEvent>();
            return eventObject;
        }

        // A child of the event holding one effect; conditions go on the same object.
        private static TEffect AddEffect<TEffect>(GameObject abilityEvent, string name,
            PlayerAbilityEffect.ConditionMode mode = PlayerAbilityEffect.ConditionMode.All)
            where TEffect : PlayerAbilityEffect
        {
            GameObject effectObject = EngineHost.CreatePrefab(name, abilityEvent.transform);
            TEffect effect = effectObject.AddComponent<TEffect>();
            effect.conditionMode = mode;
            return effect;
        }

        private static TCondition AddCondition<TCondition>(PlayerAbilityEffect effect)
            where TCondition : PlayerAbilityEffectCondition
        {
            return effect.gameObject.AddComponent<TCondition>();
        }

        // The projectiles an ability of movement type Projectile spawns when it is readied.
        private static void SetProjectiles(PlayerAbility ability, Projectile prefab, ProjectileRepeatMode repeatMode,
            int repeatCount, ProjectileAngleShape angleShape, float angleBetween, float delayPerRepeat)
        {
            PlayerAbilityProjectile data = ability.projectileData;
            data.prefab = prefab;
            data.repeatMode = repeatMode;
            data.repeatCount = repeatCount;
            data.angleShape = angleShape;
            data.angleBetweenProjectiles = angleBetween;
            data.delayPerRepeat = delayPerRepeat;
        }

        private static void SetAoe(PlayerAbility ability, AreaOfEffect prefab, AoeBehavior behavior, int stepInterval = 0)
        {
            ability.projectileData.isAoe = true;
            ability.projectileData.aoeData = new AoeData(prefab, behavior, stepInterval);
        }

        private static Equipment NewEquipment(string name, params PlayerAbility[] abilities)
        {
            Equipment equipment = ScriptableObject.CreateInstance<Equipment>();
            equipment.name = name;
            foreach (PlayerAbility ability in abilities)
            {
                equipment.abilities.Add(ability.abilityData);
            }
            return equipment;
        }
    }
}
