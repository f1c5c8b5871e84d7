// The example host's prefab builder for the consumables (it plays the part of Unity's prefab assets): the Fire Bomb,
// a Consumable whose child ConsumableAbility throws a bomb that blasts where it stops; each use spends one.
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Data;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        private static ConsumableData[] BuildConsumables(Kit kit)
        {
            const string key = "Assets/Battle/Consumables/FireBomb.prefab";

            ConsumableData data = ScriptableObject.CreateInstance<ConsumableData>();
            data.name = "FireBomb";
            data.battlePrefab = new AssetReference(key);
            data.uses = 2;
            data.icon = null;

            GameObject root = EngineHost.CreatePrefab("FireBomb");
            Consumable consumable = root.AddComponent<Consumable>();
            consumable.data = data;

            // The ability is a child: ConsumableAbility finds its Consumable in its parents when it wakes.
            ConsumableAbility ability = NewAbility<ConsumableAbility>("Consumables", "Fire Bomb",
                AbilityMovementType.Projectile, 0, 6, new Color(0.9f, 0.3f, 0.1f),
                "Free to use; it has 2 uses.",
                "Throw a bomb [steps] steps; it stops at the first thing it hits and blasts for [damage] damage.", root);
            SetProjectiles(ability, kit.bomb, ProjectileRepeatMode.Fixed, 1, ProjectileAngleShape.None, 0f, 0f);
            ability.projectileData.doesBounce = false;
            SetAoe(ability, kit.bombAoe, AoeBehavior.EndOfMove);
            consumable.ability = ability;

            GameObject onAoeOverlap = AddEvent<ProjectileAoeOverlapEvent>(ability, "OnAoeOverlap");
            AddEffect<DamageEffect>(onAoeOverlap, "Damage").baseDamage = 3;
            AddEffect<ApplyEssenceEffect>(onAoeOverlap, "Essence");

            GameObject onAoeSpawn = AddEvent<ProjectileAoeSpawnEvent>(ability, "OnAoeSpawn");
            ShakeEffect shake = AddEffect<ShakeEffect>(onAoeSpawn, "Shake");
            shake.shake = kit.quakeShake;
            shake.magnitude = 0.5f;

            EngineHost.RegisterAsset(key, root);
            return new[] { data };
        }
    }
}
