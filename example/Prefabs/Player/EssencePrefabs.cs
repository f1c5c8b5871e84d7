// The example host's prefab builder for the essences (it plays the part of Unity's prefab assets): Acid, Explosive and
// Poison, weak and strong, with the effects they leave on beast parts, under the keys SetAvatarEssence names.
using BeastBreaker.Battle.Essences;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        private static void BuildEssences(Kit kit)
        {
            // Acid: a scale it touches takes damage each time the beast regrows its parts.
            BuildAcid(EssenceKey(EssenceType.Acid, false), "Acid", "Acid", 1);
            BuildAcid(EssenceKey(EssenceType.Acid, true), "AcidStrong", "Strong Acid", 2);

            // Explosive: the first hit of each ability explodes around the projectile.
            BuildExplosive(EssenceKey(EssenceType.Explosive, false), "Explosive", "Explosive", kit.explosionAoe, 1);
            BuildExplosive(EssenceKey(EssenceType.Explosive, true), "ExplosiveStrong", "Strong Explosive",
                kit.strongExplosionAoe, 2);

            // Poison: a part it touches after breaking it skips its regrowth for some turns.
            BuildPoison(EssenceKey(EssenceType.Poison, false), "Poison", "Poison", 1);
            BuildPoison(EssenceKey(EssenceType.Poison, true), "PoisonStrong", "Strong Poison", 2);
        }

        private static void BuildAcid(string key, string name, string displayName, int damage)
        {
            GameObject effectRoot = EngineHost.CreatePrefab(name + "Effect");
            AcidEssenceEffect effect = effectRoot.AddComponent<AcidEssenceEffect>();
            SetSerialized(effect, "damage", damage);
            AddSprite("Drip", effectRoot.transform, new Color(0.6f, 1f, 0.2f, 0.6f), 40f);

            GameObject root = EngineHost.CreatePrefab(name);
            AcidEssence essence = root.AddComponent<AcidEssence>();
            essence.displayName = displayName;
            SetSerialized(essence, "effectPrefab", effect);
            EngineHost.RegisterAsset(key, root);
        }

        private static void BuildExplosive(string key, string name, string displayName, AreaOfEffect aoe, int damage)
        {
            GameObject root = EngineHost.CreatePrefab(name);
            ExplosiveEssence essence = root.AddComponent<ExplosiveEssence>();
            essence.displayName = displayName;
            SetSerialized(essence, "aoePrefab", aoe);
            SetSerialized(essence, "damage", damage);
            EngineHost.RegisterAsset(key, root);
        }

        private static void BuildPoison(string key, string name, string displayName, int turnDuration)
        {
            GameObject effectRoot = EngineHost.CreatePrefab(name + "Effect");
            PoisonEssenceEffect effect = effectRoot.AddComponent<PoisonEssenceEffect>();
            SetSerialized(effect, "turnDuration", turnDuration);
            AddSprite("Bubbles", effectRoot.transform, new Color(0.6f, 0.2f, 0.8f, 0.6f), 40f);

            GameObject root = EngineHost.CreatePrefab(name);
            PoisonEssence essence = root.AddComponent<PoisonEssence>();
            essence.displayName = displayName;
            SetSerialized(essence, "effectPrefab", effect);
            EngineHost.RegisterAsset(key, root);
        }
    }
}
