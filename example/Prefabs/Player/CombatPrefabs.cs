// The example host's prefab builder for what the player's abilities spawn and point at (it plays the part of Unity's
// prefab assets): camera shakes, hit particles, the player status effects, the shard pickup, the areas of effect,
// the Cracked tile modifier and the projectiles (arrows, splinters, the thrown dagger, bolts, the bomb).
using BeastBreaker.Battle;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Pickups;
using BeastBreaker.Player.StatusEffects;
using UnityEngine;
using Vo;

namespace BeastBreaker.Example
{
    public static partial class PlayerPrefabs
    {
        /// <summary>
        /// Builds the four camera shakes and the hit particle prefab and stores each on the kit,
        /// where ability effects pick them up. For example, Quake's OnAoeSpawn ShakeEffect and the
        /// Fire Bomb's ShakeEffect both use kit.quakeShake, at magnitudes 1 and 0.5.
        /// </summary>
        private static void BuildEffectsAndShakes(Kit kit)
        {
            // Each NewShake call gets a name and three numbers. The quake shake has the largest
            // first two values and the smallest third.
            kit.damageShake = NewShake("AvatarDamaged", 0.3f, 12f, 25f);
            kit.blockedShake = NewShake("AvatarBlocked", 0.15f, 4f, 25f);
            kit.hitShake = NewShake("Hit", 0.15f, 6f, 30f);
            kit.quakeShake = NewShake("Quake", 0.4f, 15f, 18f);

            GameObject particles = EngineHost.CreatePrefab("HitParticles");
            ParticleSystem system = particles.AddComponent<ParticleSystem>();
            // ParticleSystem.main returns a struct, but in Unity it writes through to the system,
            // so the settings below take effect without the struct being assigned back.
            ParticleSystem.MainModule main = system.main;
            main.duration = 0.3f;
            // With looping off, the system plays once for its 0.3 s duration and then finishes.
            main.loop = false;
            // The self-destruct component is given the system it watches. Both live on the same
            // prefab object.
            ParticleSelfDestruct selfDestruct = particles.AddComponent<ParticleSelfDestruct>();
            selfDestruct.particles = system;
            kit.hitParticles = particles;
            // Registering under the asset path is what lets code that loads by key find this
            // prefab, alongside the direct reference kept on kit.hitParticles.
            EngineHost.RegisterAsset("Assets/Battle/Particles/HitParticles.prefab", particles);
        }

        // Each status effect the debug tools and the abilities add, under the key AddAvatarStatusEffect names.
        private static void BuildStatusEffects(Kit kit)
        {
            // The first string is the kit.statusEffects key and the prefab name, and the second is
            // the shown name. For IncreaseHaste, IncreaseLaunch and IncreaseStrength they differ,
            // so lookups such as kit.statusEffects["IncreaseHaste"] must use the first.
            AddStatusEffect<ConcentrationStatus>(kit, "Concentration", "Concentration", StatusEffect.DuplicateBehavior.Add);
            AddStatusEffect<HardenedStatus>(kit, "Hardened", "Hardened", StatusEffect.DuplicateBehavior.Add);
            AddStatusEffect<IncreaseHasteStatus>(kit, "IncreaseHaste", "Haste", StatusEffect.DuplicateBehavior.Reset);
            AddStatusEffect<IncreaseLaunchStatus>(kit, "IncreaseLaunch", "Launch", StatusEffect.DuplicateBehavior.Reset);
            AddStatusEffect<IncreaseStrengthStatus>(kit, "IncreaseStrength", "Strength", StatusEffect.DuplicateBehavior.Add);
            AddStatusEffect<VigorStatus>(kit, "Vigor", "Vigor", StatusEffect.DuplicateBehavior.Add);
            AddStatusEffect<InvulnerableStatus>(kit, "Invulnerable", "Invulnerable", StatusEffect.DuplicateBehavior.Reset);
            AddStatusEffect<ParryStatus>(kit, "Parry", "Parry", StatusEffect.DuplicateBehavior.Reset);
            // The typed return value lets per-type fields be set after the shared setup. Here half
            // of prevented attempts are configured through preventChance 0.5.
            ProtectionStatus protection = AddStatusEffect<ProtectionStatus>(kit, "Protection", "Protection",
                StatusEffect.DuplicateBehavior.Add);
            protection.preventChance = 0.5f;
            AddStatusEffect<RetaliateStatus>(kit, "Retaliate", "Retaliate", StatusEffect.DuplicateBehavior.Reset);
            AddStatusEffect<RiposteStatus>(kit, "Riposte", "Riposte", StatusEffect.DuplicateBehavior.Reset);
        }

        /// <summary>
        /// Creates one prefab per status effect and adds the T component, then gives it its shown
        /// name, a blank icon labelled with that name, and the chosen duplicate behavior. Every
        /// status built here is marked Positive. The component is stored in kit.statusEffects under
        /// name and registered under StatusEffectKey(name), so kit lookups and key lookups use the
        /// same string.
        /// </summary>
        private static T AddStatusEffect<T>(Kit kit, string name, string displayName,
            StatusEffect.DuplicateBehavior duplicateBehavior) where T : StatusEffect
        {
            GameObject root = EngineHost.CreatePrefab(name);
            T status = root.AddComponent<T>();
            status.displayName = displayName;
            status.icon = BlankSprite.Create(displayName);
            status.duplicateBehavior = duplicateBehavior;
            status.effectType = StatusEffect.EffectType.Positive;
            kit.statusEffects[name] = status;
            EngineHost.RegisterAsset(StatusEffectKey(name), root);
            return status;
        }

        // The shard that ScavengeEffect and the frog's toe scale's PickupDropper scatter and the avatar collects.
        private static void BuildPickups(Kit kit)
        {
            // The shard sits on the pickup layer so its trigger can be told apart from attack
            // colliders.
            GameObject root = EngineHost.CreatePrefab("Shard");
            root.layer = PickupLayer;
            CircleCollider2D collider = root.AddComponent<CircleCollider2D>();
            // The collider radius of 30 is wider than the collectRadius of 10 set below. The
            // sprite is sized 40, so the collider reaches past the drawn crystal.
            collider.radius = 30f;
            ShardPickup shard = root.AddComponent<ShardPickup>();
            // The thrown dagger's DaggerPickup uses these same values (0.3–0.5 move, 10 collect
            // radius, 0.4 attract) and the same 30-unit collider.
            shard.moveDuration = new FloatRange(0.3f, 0.5f);
            shard.fadeOutDuration = 0.4f;
            shard.collectRadius = 10f;
            shard.attractDuration = 0.4f;
            AddSprite("Crystal", root.transform, new Color(0.5f, 0.9f, 1f), 40f);
            kit.shardPickup = root;
            EngineHost.RegisterAsset(ShardKey, root);
        }

        /// <summary>
        /// Builds each area-of-effect prefab once and keeps it on the kit. Abilities read these
        /// fields later, so this must run before the abilities are built. Smash and Quake use
        /// quakeAoe, Shadow Step uses blastAoe, and the Fire Bomb uses bombAoe.
        /// </summary>
        private static void BuildAreasOfEffect(Kit kit)
        {
            // Blast has radius 150 and flashes for 0.1 s, so its flash sprite is 300 across.
            kit.blastAoe = BuildCircleAoe("Blast", 150f, 0.1f, new Color(1f, 0.6f, 0.2f, 0.5f));
            kit.quakeAoe = BuildCircleAoe("Quake", 220f, 0.15f, new Color(0.7f, 0.5f, 0.3f, 0.5f));
            kit.bombAoe = BuildCircleAoe("BombBlast", 180f, 0.15f, new Color(1f, 0.3f, 0.1f, 0.5f));
            kit.explosionAoe = BuildCircleAoe("EssenceExplosion", 150f, 0.1f, new Color(1f, 0.5f, 0f, 0.5f));
            kit.strongExplosionAoe = BuildCircleAoe("EssenceExplosionStrong", 230f, 0.1f, new Color(1f, 0.4f, 0f, 0.6f));
            kit.trigonAoe = BuildTrigonAoe();

            // The ward rides along with the avatar (AoeBehavior.Constant): it reports each part as it comes in reach.
            kit.wardAoe = BuildCircleAoe("Ward", 120f, 0f, new Color(0.4f, 0.85f, 0.5f, 0.4f));
            // This must follow the build call, because BuildCircleAoe always sets isOneShot to
            // true. The ward's flashTime of 0 is the only zero among these areas.
            kit.wardAoe.isOneShot = false;
        }

        // A one-shot circle that reports the beast parts inside it on its first update and dies after flashTime.
        private static AreaOfEffect BuildCircleAoe(string name, float radius, float flashTime, Color color)
        {
            GameObject root = EngineHost.CreatePrefab(name);
            // The prefab sits on the avatar-attack layer, and layerMask limits what it reports to
            // BeastPartsMask, so it detects only beast parts.
            root.layer = (int)GameLayer.AvatarAttack;
            CircleCollider2D collider = root.AddComponent<CircleCollider2D>();
            collider.radius = radius;
            AreaOfEffect aoe = root.AddComponent<AreaOfEffect>();
            aoe.collider = collider;
            aoe.layerMask = BeastPartsMask;
            aoe.flashTime = flashTime;
            aoe.isOneShot = true;
            // The flash sprite is sized radius × 2 so the drawn disc matches the collider. For
            // example, Quake's radius 220 gives a 440 flash.
            AddSprite("Flash", root.transform, color, radius * 2f);
            // The key is built from the name, so "Blast" registers as
            // "Assets/Battle/AreaOfEffects/Blast.prefab". Two areas with the same name would share
            // a key.
            EngineHost.RegisterAsset("Assets/Battle/AreaOfEffects/" + name + ".prefab", root);
            return aoe;
        }

        // The triangle SetupTrigonEffect shapes between the avatar and two bolts (its collider and mesh get the points).
        private static AreaOfEffect BuildTrigonAoe()
        {
            GameObject root = EngineHost.CreatePrefab("Trigon");
            root.layer = (int)GameLayer.AvatarAttack;
            // The polygon collider starts with no shape of its own here. The trigon component is
            // given the collider and the mesh below so it can fill both with the same points.
            PolygonCollider2D collider = root.AddComponent<PolygonCollider2D>();
            MeshGenerator mesh = root.AddComponent<MeshGenerator>();
            // "Sprites/Default" is Unity's built-in sprite shader. A fresh Material is made for
            // this prefab rather than shared.
            mesh.material = new Material(Shader.Find("Sprites/Default"));
            mesh.material.name = "Trigon";
            TrigonAreaOfEffect trigon = root.AddComponent<TrigonAreaOfEffect>();
            trigon.meshGenerator = mesh;
            trigon.polyCollider = collider;
            // No AreaOfEffect is added directly, so this line needs one to be present once
            // TrigonAreaOfEffect is on the object. If none is present, aoe is null and the next
            // line throws.
            AreaOfEffect aoe = root.GetComponent<AreaOfEffect>();
            aoe.collider = collider;
            aoe.layerMask = BeastPartsMask;
            // The trigon flashes for 0.25 s, longer than the circles' 0.1–0.15 s.
            aoe.flashTime = 0.25f;
            aoe.isOneShot = true;
            EngineHost.RegisterAsset("Assets/Battle/AreaOfEffects/Trigon.prefab", root);
            return aoe;
        }

        // Cracked: the tile takes 1 more damage from each attack until it dies.
        private static void BuildTileModifiers(Kit kit)
        {
            GameObject root = EngineHost.CreatePrefab("Cracked");
            MeshGenerator mesh = root.AddComponent<MeshGenerator>();
            mesh.material = new Material(Shader.Find("Sprites/Default"));
            mesh.material.name = "Cracks";
            CrackedModifier cracked = root.AddComponent<CrackedModifier>();
            // The fields are named by string, so "bonusDamage" and "meshGenerator" must match
            // CrackedModifier's field names exactly.
            SetSerialized(cracked, "bonusDamage", 1);
            SetSerialized(cracked, "meshGenerator", mesh);
            // The modifier keeps the mesh generator on its own prefab so it can draw the cracks.
            kit.crackedModifier = cracked;
            EngineHost.RegisterAsset("Assets/Battle/TileModifiers/Cracked.prefab", root);
        }

        // The projectiles the abilities spawn. Their startSpeed is in steps per second (PlayerAbility.SpawnProjectiles
        // gives it to the projectile's speed, which moves speed × stepSize world units a second).
        private static void BuildProjectiles(Kit kit)
        {
            // For the arrow, radius 15 gives a sprite 30 across and a speed of 16 steps per
            // second. The bolt is tagged "Spell" rather than with its name.
            kit.arrow = BuildProjectile(kit, "Arrow", "Arrow", 15, 16f, new Color(0.8f, 0.7f, 0.5f));
            kit.splinter = BuildProjectile(kit, "Splinter", "Splinter", 10, 16f, new Color(0.7f, 0.6f, 0.4f));
            kit.bolt = BuildProjectile(kit, "Bolt", "Spell", 25, 14f, new Color(0.6f, 0.4f, 1f));
            // The bomb is the slowest at 10 steps per second. The Fire Bomb consumable throws it
            // with bouncing off.
            kit.bomb = BuildProjectile(kit, "Bomb", "Bomb", 30, 10f, new Color(0.2f, 0.2f, 0.2f));

            // The thrown dagger stays where it stops and is a pickup: the avatar collects it by walking over it.
            Projectile dagger = BuildProjectile(kit, "Dagger", "Dagger", 20, 16f, new Color(0.8f, 0.8f, 0.9f));
            // This overrides the AvatarLayer that BuildProjectile set, so it must come after that
            // call.
            dagger.gameObject.layer = PickupLayer;
            CircleCollider2D collider = dagger.gameObject.AddComponent<CircleCollider2D>();
            collider.radius = 30f;
            DaggerPickup pickup = dagger.gameObject.AddComponent<DaggerPickup>();
            pickup.moveDuration = new FloatRange(0.3f, 0.5f);
            // This matches the +10 charge in Throw Dagger's description.
            pickup.chargeBonusOnPickup = 10;
            pickup.collectRadius = 10f;
            pickup.attractDuration = 0.4f;
            kit.dagger = dagger;

            // Projectiles are registered only here, unlike the areas, which register themselves.
            // The dagger is registered after its pickup components are added, so the registered
            // object already carries them.
            EngineHost.RegisterAsset("Assets/Battle/Projectiles/Arrow.prefab", kit.arrow.gameObject);
            EngineHost.RegisterAsset("Assets/Battle/Projectiles/Splinter.prefab", kit.splinter.gameObject);
            EngineHost.RegisterAsset("Assets/Battle/Projectiles/Bolt.prefab", kit.bolt.gameObject);
            EngineHost.RegisterAsset("Assets/Battle/Projectiles/Bomb.prefab", kit.bomb.gameObject);
            EngineHost.RegisterAsset("Assets/Battle/Projectiles/Dagger.prefab", kit.dagger.gameObject);
        }

        /// <summary>
        /// Builds a player-team projectile on the avatar layer with the given tag, and sets its
        /// radius, its start speed and its bounce speed (the last two both from stepsPerSecond).
        /// Its sprite is sized radius × 2, so a bolt of radius 25 draws 50 across. It reads
        /// kit.aimView, so the aim view must be on the kit before this runs.
        /// </summary>
        private static Projectile BuildProjectile(Kit kit, string name, string tag, int radius, float stepsPerSecond,
            Color color)
        {
            GameObject root = EngineHost.CreatePrefab(name);
            root.layer = AvatarLayer;
            root.tag = tag;
            Entity entity = root.AddComponent<Entity>();
            entity.team = EntityTeam.PLAYERS;
            Projectile projectile = root.AddComponent<Projectile>();
            // Each projectile gets its own ShootModifications instance instead of sharing one.
            projectile.shootModifications = new Projectile.ShootModifications();
            projectile.aimViewPrefab = kit.aimView;
            projectile.startRadius = radius;
            projectile.startSpeed = stepsPerSecond;
            projectile.bounceSpeed = stepsPerSecond;
            projectile.defaultSortingLayer = "Projectiles";
            projectile.rotateTransform = true;
            // Each move is followed by a 0.1 s pause, and the transform rotates to face the
            // direction of travel.
            projectile.postMovePause = 0.1f;
            AddSprite("Sprite", root.transform, color, radius * 2f);
            return projectile;
        }
    }
}
