/*
 * Gives an avatar a player ability whose behaviour is built from child PlayerAbilityEvent
 * components. Initialize must run first: it binds the avatar, creates the charge cost and
 * initializes the events. StartListeners then hooks the avatar's ready, unready, start and end
 * callbacks. A Projectile ability spawns its own projectiles into the avatar's loaded list on
 * ready and tears them down on unready. A Player ability instead adjusts the avatar's own
 * projectile. Hits are reported through OnDealtDamage to onDealtDamage subscribers, and bracketed
 * names in description text are filled from variables that the events supply.
 */
using BeastBreaker.Data;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public abstract class PlayerAbility : MonoBehaviour
    {
        /// <summary>
        /// Raised by OnDealtDamage after a hit that dealt positive damage; VigorStatus, for one,
        /// subscribes to it while an ability is running.
        /// </summary>
        public AsyncCallback<Projectile, ImpactRecord> onDealtDamage = new AsyncCallback<Projectile, ImpactRecord>();

        [Header("Player Ability")]
        public AbilityData abilityData;
        /// <summary>
        /// Created from baseChargeCost in Initialize, so it is null before that, and later edits to
        /// baseChargeCost do not reach it.
        /// </summary>
        public Resource chargeCost { get; private set; }
        public int baseChargeCost;
        [Header("Movement")]
        public AbilityMovementType movementType;
        [ShowIfEnum("movementType", "Player", "Projectile")]
        public PlayerAbilityProjectile projectileData;
        /// <summary>
        /// Filled by SpawnProjectiles; OnAvatarAbilityUnready unregisters every entry, destroys
        /// some of them and empties the list.
        /// </summary>
        public List<Projectile> projectiles { get; } = new List<Projectile>();

        /// <summary>
        /// Recomputed on every read from the avatar's current haste or launch stat.
        /// </summary>
        public Variable steps => GetSteps();
        public string displayName => abilityData != null ? abilityData.displayName : string.Empty;
        public string impactDescription => abilityData != null ? abilityData.impactDescription : string.Empty;
        public string effectDescription => abilityData != null ? abilityData.effectDescription : string.Empty;
        public Sprite icon => abilityData != null ? abilityData.icon : null;
        public Color bgColor => abilityData != null ? abilityData.bgColor : Color.white;
        public Avatar targetAvatar { get; private set; }
        public List<PlayerAbilityEvent> events { get; private set; }

        /// <summary>
        /// Sets targetAvatar and the events list that StartListeners, StopListeners and GetVariable
        /// walk, so it has to come first. GetComponentsInChildren also returns events on this
        /// GameObject itself.
        /// </summary>
        public virtual void Initialize(GameObject targetObject)
        {
            targetAvatar = targetObject.GetComponent<Avatar>();
            chargeCost = new Resource(baseChargeCost);
            events = GetComponentsInChildren<PlayerAbilityEvent>().ToList();
            foreach (var ev in events)
            {
                ev.Initialize(this);
            }
        }

        public void StartListeners()
        {
            foreach (var ev in events)
            {
                ev.StartListeners();
            }

            targetAvatar.onAbilityReady += OnAvatarAbilityReady;
            targetAvatar.onAbilityUnready += OnAvatarAbilityUnready;
            targetAvatar.onAbilityStart += OnAvatarAbilityStart;
            targetAvatar.onAbilityEnd += OnAvatarAbilityEnd;

            // A Player ability moves the avatar itself, so the avatar's own Projectile component
            // is hooked for impacts here rather than in SpawnProjectiles.
            if (movementType == AbilityMovementType.Player)
            {
                var projectile = targetAvatar.GetComponent<Projectile>();
                RegisterProjectileEvents(projectile);
            }
        }

        public void StopListeners()
        {
            foreach (var ev in events)
            {
                ev.StopListeners();
            }

            targetAvatar.onAbilityReady -= OnAvatarAbilityReady;
            targetAvatar.onAbilityUnready -= OnAvatarAbilityUnready;
            targetAvatar.onAbilityStart -= OnAvatarAbilityStart;
            targetAvatar.onAbilityEnd -= OnAvatarAbilityEnd;

            if (movementType == AbilityMovementType.Player)
            {
                var projectile = targetAvatar.GetComponent<Projectile>();
                UnregisterProjectileEvents(projectile);
            }
        }

        /// <summary>
        /// Replaces each [name] with that variable's display string. For example, "Move [steps]
        /// tiles" yields the name "steps", and every "[steps]" is swapped for
        /// GetVariable("steps").GetDisplayString() before the next '[' is searched for.
        /// </summary>
        public string GetDisplayString(string text)
        {
            int startIndex = text.IndexOf('[');
            while (startIndex != -1)
            {
                startIndex += 1;
                int length = text.IndexOf(']', startIndex) - startIndex;
                string variableName = text.Substring(startIndex, length);
                text = text.Replace("[" + variableName + "]", GetVariable(variableName).GetDisplayString());
                startIndex = text.IndexOf('[', startIndex);
            }

            return text;
        }

        /// <summary>
        /// The total is baseSteps plus the relevant avatar stat, and baseSteps is passed alongside
        /// it. For example, baseSteps 5 with haste 2 gives Variable(7, 5).
        /// </summary>
        public virtual Variable GetSteps()
        {
            switch (movementType)
            {
                case AbilityMovementType.Player:
                    return new Variable(projectileData.baseSteps + targetAvatar.haste.value, projectileData.baseSteps);
                case AbilityMovementType.Projectile:
                    return new Variable(projectileData.baseSteps + targetAvatar.launch.value, projectileData.baseSteps);
            }
            // Movement type None, or any value not listed, reports zero steps.
            return new Variable(0, 0);
        }

        /// <summary>
        /// Returns the number of projectiles created. Repeat modes without a case here keep the
        /// count at 1; a count of 0 spawns nothing.
        /// </summary>
        public int SpawnProjectiles(PlayerAbilityProjectile projectileData, Vector2 position)
        {
            int count = 1;
            switch (projectileData.repeatMode)
            {
                case ProjectileRepeatMode.Fixed:
                    count = projectileData.repeatCount;
                    break;
                case ProjectileRepeatMode.Actions:
                    count = targetAvatar.actions;
                    break;
                case ProjectileRepeatMode.WeaponResource:
                    count = GetWeaponResourceCount();
                    break;
            }

            // A Cone of 3 at 15 degrees gives offsets -15, 0 and 15. A Circle of 4 gives 90
            // degrees apart, starting at 0: 0, 90, 180, 270.
            var angleBetween = CalculateAngleBetween(projectileData, count);
            var minAngle = CalculateMinAngle(projectileData, count, angleBetween);

            for (int i = 0; i < count; i++)
            {
                var projectile = Instantiate(projectileData.prefab);
                // The prefab's startSpeed is scaled and rounded, for example 10 × 1.5 = 15.
                projectile.speed.SetAmount(Mathf.RoundToInt(projectile.startSpeed * projectileData.speedMultiplier));
                // Staggers firing: with shootDelay 0.1 and delayPerRepeat 0.05, projectiles fire
                // at 0.1, 0.15 and 0.2 seconds.
                projectile.shootModifications.delay = projectileData.shootDelay + projectileData.delayPerRepeat * i;
                projectile.shootModifications.angleOffset = minAngle + (angleBetween * i);
                projectile.transform.position = position;
                if (projectileData.isAoe)
                {
                    projectile.aoeData = projectileData.aoeData;
                }
                PerformProjectileExtraSetup(projectile);
                // Tracked in two places: the avatar's loaded list, for firing, and this ability's
                // own list, for cleanup on unready.
                targetAvatar.loadedProjectiles.Add(projectile);
                projectiles.Add(projectile);
                RegisterProjectileEvents(projectile);
            }

            return count;
        }

        /// <summary>
        /// Supplies the count used by the WeaponResource repeat mode.
        /// </summary>
        protected abstract int GetWeaponResourceCount();

        /// <summary>
        /// Returns null when this ability is not a T.
        /// </summary>
        public T As<T>() where T : PlayerAbility
        {
            return this as T;
        }

        /// <summary>
        /// -1 is the not-found value. "steps" is answered here; otherwise the first event, in
        /// gathering order, that returns something other than -1 wins.
        /// </summary>
        protected virtual Variable GetVariable(string variableName)
        {
            if (variableName == "steps")
                return GetSteps();

            foreach (var ev in events)
            {
                Variable variable = ev.GetVariable(variableName);
                if (variable != -1)
                {
                    return variable;
                }
            }

            return -1;
        }

        /// <summary>
        /// Runs on each spawned projectile after the shared setup and before it is loaded and
        /// registered.
        /// </summary>
        protected virtual void PerformProjectileExtraSetup(Projectile projectile)
        {
        }

        /// <summary>
        /// Notifies every event before subscribing the impact handler; UnregisterProjectileEvents
        /// undoes both steps.
        /// </summary>
        private void RegisterProjectileEvents(Projectile projectile)
        {
            foreach (var ev in events)
            {
                ev.OnProjectileAdded(projectile);
            }

            projectile.onImpact += OnProjectileImpact;
        }

        private void UnregisterProjectileEvents(Projectile projectile)
        {
            foreach (var ev in events)
            {
                ev.OnProjectileRemoved(projectile);
            }

            projectile.onImpact -= OnProjectileImpact;
        }

        /// <summary>
        /// Cone uses the configured spacing, Circle spreads projectiles evenly over 360 degrees,
        /// and other shapes put them all at 0.
        /// </summary>
        float CalculateAngleBetween(PlayerAbilityProjectile projectileData, int projectileCount)
        {
            switch (projectileData.angleShape)
            {
                case ProjectileAngleShape.Cone:
                    return projectileData.angleBetweenProjectiles;
                case ProjectileAngleShape.Circle:
                    return 360f / projectileCount;
            }
            return 0.0f;
        }

        /// <summary>
        /// Centres a cone on the aim direction by starting half its total spread to one side. Other
        /// shapes start at 0.
        /// </summary>
        float CalculateMinAngle(PlayerAbilityProjectile projectileData, int projectileCount, float angleBetween)
        {
            switch (projectileData.angleShape)
            {
                case ProjectileAngleShape.Cone:
                    return -(projectileCount - 1) * angleBetween * 0.5f;
            }
            return 0.0f;
        }

        /// <summary>
        /// Zero or negative damage is not reported, nor is an impact flagged as unable to do
        /// damage; a null impact passes the check.
        /// </summary>
        public async Task OnDealtDamage(int amount, Projectile projectile, ImpactRecord impact)
        {
            if (amount <= 0 || (impact != null && !impact.canDoDamage))
                return;
            onDealtDamage.Invoke(projectile, impact);
        }

        /// <summary>
        /// Non-bouncing projectiles stop at their first impact; bouncing ones carry on.
        /// </summary>
        async Task OnProjectileImpact(Projectile projectile, ImpactRecord impact, MovePath path)
        {
            if (!projectileData.doesBounce)
            {
                projectile.Stop();
            }
        }

        /// <summary>
        /// A Projectile ability replaces whatever the avatar had loaded with new projectiles
        /// spawned at the avatar's position. A Player ability with AoE lends its AoE data to the
        /// avatar's own projectile.
        /// </summary>
        void OnAvatarAbilityReady(PlayerAbility ability)
        {
            if (movementType == AbilityMovementType.Projectile)
            {
                targetAvatar.loadedProjectiles.Clear();
                SpawnProjectiles(projectileData, targetAvatar.transform.position);
            }
            else if (movementType == AbilityMovementType.Player)
            {
                if (projectileData.isAoe)
                {
                    targetAvatar.projectile.aoeData = projectileData.aoeData;
                }
            }
        }

        /// <summary>
        /// Reverses OnAvatarAbilityReady: the avatar goes back to firing only its own projectile
        /// and loses the lent AoE data.
        /// </summary>
        void OnAvatarAbilityUnready(PlayerAbility ability)
        {
            targetAvatar.loadedProjectiles.Clear();
            targetAvatar.loadedProjectiles.Add(targetAvatar.projectile);

            if (movementType == AbilityMovementType.Player)
            {
                if (projectileData.isAoe)
                {
                    targetAvatar.projectile.aoeData = null;
                }
            }

            foreach (var projectile in projectiles)
            {
                // Skips entries whose GameObjects were already destroyed, which Unity compares
                // equal to null.
                if (projectile == null)
                    continue;

                projectile.aoeData = null;

                UnregisterProjectileEvents(projectile);

                // A projectile that never moved is destroyed even when destroyWhenDone is false.
                // The others stay in the scene but are no longer tracked.
                if (projectileData.destroyWhenDone || projectile.stepsMoved == 0)
                {
                    Destroy(projectile.gameObject);
                }
            }

            projectiles.Clear();
        }

        /// <summary>
        /// For a Player ability, applies the shoot delay and scales the avatar projectile's speed
        /// from startingSpeed, for example 8 × 0.5 = 4. OnAvatarAbilityEnd restores the speed.
        /// </summary>
        async Task OnAvatarAbilityStart(PlayerAbility ability)
        {
            if (movementType == AbilityMovementType.Player)
            {
                targetAvatar.projectile.shootModifications.delay = projectileData.shootDelay;
                targetAvatar.projectile.speed.SetAmount(Mathf.RoundToInt(targetAvatar.startingSpeed * projectileData.speedMultiplier));
            }
        }

        protected virtual void OnAvatarAbilityEnd(PlayerAbility ability)
        {
            if (movementType == AbilityMovementType.Player)
            {
                targetAvatar.projectile.speed.SetAmount(targetAvatar.startingSpeed);
            }

            // Pushes transform changes made during the ability into the 2D physics engine before
            // later physics queries.
            Physics2D.SyncTransforms();
        }
    }
}
