/*
 * Holds the player's fight state and runs each ability turn through a set of awaitable callbacks.
 * While enabled it is listed in a static registry, and JoinFight builds its resources, stats and
 * loaded projectile list. A turn readies an ability and applies its collision modifiers, aims the
 * loaded projectiles, then in ResolveShoot fires them all at once and waits for every shoot task.
 * After that it pushes the avatar out of any collider it ended up overlapping. It also creates,
 * tracks and destroys its own consumable and status effect instances, and ends the fight when its
 * Entity dies.
 */
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Pickups;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker.Player
{
    [RequireComponent(typeof(Entity))]
    [RequireComponent(typeof(Projectile))]
    [SelectionBase]
    public class Avatar : MonoBehaviour
    {
        /// <summary>
        /// JoinFight reads these starting values, so changing them mid-fight has no effect until
        /// the next JoinFight.
        /// </summary>
        [Header("Gameplay")]
        public int startingHealth = 3;
        public int startingSpeed = 10;
        public int startingActions = 2;
        public int startingAmmo = 3;
        public int startMaxCharge = 50;
        public float startingPickupRadius = 1f;

        /// <summary>
        /// Filled in OnEnable and emptied in OnDisable, so it holds only enabled avatars.
        /// </summary>
        public static List<Avatar> allAvatars = new List<Avatar>();
        /// <summary>
        /// Aiming, shooting and ability collision modifiers act on every projectile in this list;
        /// JoinFight resets it to just this object's own Projectile.
        /// </summary>
        public List<Projectile> loadedProjectiles = new List<Projectile>();
        private List<StatusEffect> statusEffects = new List<StatusEffect>();
        /// <summary>
        /// Cleared at the start of each ResolveShoot; AddShootTask can append to it while the shots
        /// are still running.
        /// </summary>
        private List<Task> shootTasks = new List<Task>();
        private List<Consumable> consumables = new List<Consumable>();

        /// <summary>
        /// ResolveTurn sets RESOLVING_INPUT and then IDLE, while LeaveOverlap sets
        /// RESOLVING_OVERLAP and afterwards puts back whatever phase was there before.
        /// </summary>
        public enum Phase
        {
            IDLE,
            AIMING,
            RESOLVING_INPUT,
            RESOLVING_OVERLAP
        }

        public WeaponViewController weapon { get; set; }

        public AsyncCallback<PlayerAbility> onAbilityReady = new();
        public AsyncCallback<PlayerAbility> onAbilityStart = new();
        public AsyncCallback<PlayerAbility> onAbilityEnd = new();
        public AsyncCallback<PlayerAbility> onAbilityUnready = new();
        public AsyncCallback<Projectile> onProjectileLoaded = new();

        public AsyncCallback onLeaveOverlapStart = new();
        public AsyncCallback onLeaveOverlapStop = new();

        public AsyncCallback<StatusEffect> onStatusEffectAdded = new();
        public AsyncCallback<StatusEffect> onStatusEffectRemoved = new();

        public AsyncCallback<Consumable> onConsumableAdded = new();
        public AsyncCallback<Consumable> onConsumableRemoved = new();
        public event Action<Essence> onEssenceChanged;

        [Header("Polish")]
        public ShakeDefinition damageShake;
        public ShakeDefinition blockedShake;

        [Header("Runtime")]
        public float projectileSpread;

        // Properties
        public Entity entity { get; private set; }

        public Projectile projectile { get; private set; }

        public PickupCollector pickupCollector { get; private set; }

        public Essence essence { get; private set; }

        /// <summary>
        /// actions, ammo, charge and the three stats stay null until JoinFight creates them.
        /// </summary>
        public Resource actions { get; private set; }

        public Resource ammo { get; private set; }

        public Resource charge { get; private set; }

        public PlayerStat strength { get; private set; }

        public PlayerStat haste { get; private set; }
        public PlayerStat launch { get; private set; }

        public bool isAlive
        {
            get { return entity.isAlive; }
        }

        public bool isLeavingOverlap
        {
            get { return phase == Phase.RESOLVING_OVERLAP; }
        }

        public bool isAiming { get; private set; }

        public Vector2 leaveOverlapDir { get; private set; }

        public Phase phase { get; private set; }

        /// <summary>
        /// Set by ReadyAbility and cleared only by a matching UnreadyAbility; StartAbility,
        /// EndAbility, aiming and shooting all act on this value.
        /// </summary>
        PlayerAbility readiedAbility;

        private void Awake()
        {
            entity = GetComponent<Entity>();
            projectile = GetComponent<Projectile>();
            pickupCollector = GetComponent<PickupCollector>();
        }

        private void OnEnable()
        {
            allAvatars.Add(this);
        }

        private void OnDisable()
        {
            allAvatars.Remove(this);
        }

        /// <summary>
        /// Each call makes fresh resources and stats, so calling it again resets actions, ammo,
        /// charge and stat modifiers. It subscribes with +=, so it must be paired with LeaveFight,
        /// or the damage and death handlers run once for each extra call.
        /// </summary>
        public void JoinFight()
        {
            entity.health.SetMax(startingHealth, ResourceMaxBehaviour.SET_AMOUNT);
            projectile.speed.SetAmount(startingSpeed);
            actions = new Resource(startingActions, startingActions);
            ammo = new Resource(startingAmmo, startingAmmo);
            charge = new Resource(0, startMaxCharge, false);
            strength = new PlayerStat(0);
            haste = new PlayerStat(0);
            launch = new PlayerStat(0);
            pickupCollector.pickupRadius = startingPickupRadius;
            loadedProjectiles.Clear();
            loadedProjectiles.Add(projectile);
            entity.onDamaged += OnDamaged;
            entity.onDie += OnDied;
        }

        public void LeaveFight(EndCondition endCondition)
        {
            entity.onDamaged -= OnDamaged;
            entity.onDie -= OnDied;
        }

        /// <summary>
        /// Listeners are started before the ready callback is awaited, and collision modifiers go
        /// onto the loaded projectiles only after every listener has finished.
        /// </summary>
        public async Task ReadyAbility(PlayerAbility ability)
        {
            readiedAbility = ability;
            ability.StartListeners();
            await onAbilityReady.Invoke(ability);
            ApplyAbilityCollision(ability);        
        }

        public async Task StartAbility()
        {
            await onAbilityStart.Invoke(readiedAbility);
        }

        public async Task EndAbility()
        {
            await onAbilityEnd.Invoke(readiedAbility);
        }

        /// <summary>
        /// Ignores null and any ability that is not the readied one, so a repeat call does nothing.
        /// It undoes ReadyAbility in reverse order, and the field is cleared before the callback so
        /// listeners already see no readied ability.
        /// </summary>
        public async Task UnreadyAbility(PlayerAbility ability)
        {
            if (ability != null && ability == readiedAbility)
            {
                readiedAbility = null;
                await onAbilityUnready.Invoke(ability);
                ability.StopListeners();
                RemoveAbilityCollision(ability);
            }
        }

        /// <summary>
        /// Apply and Remove each walk loadedProjectiles as it is at that moment, so the modifier is
        /// added and removed only on the projectiles loaded at each call.
        /// </summary>
        private void ApplyAbilityCollision(PlayerAbility ability)
        {
            if (ability.projectileData.doesModifyCollision)
            {
                foreach (Projectile projectile in loadedProjectiles)
                {
                    projectile.collision.AddModifier(ability.projectileData.collisionModifier);
                }
            }
        }

        private void RemoveAbilityCollision(PlayerAbility ability)
        {
            if (ability.projectileData.doesModifyCollision)
            {
                foreach (Projectile projectile in loadedProjectiles)
                {
                    projectile.collision.RemoveModifier(ability.projectileData.collisionModifier);
                }
            }
        }

        /// <summary>
        /// Pushes the avatar out of any geometry in avatarCollisionMask that a circle of the
        /// projectile's radius overlaps. It searches rings of growing size for a free direction,
        /// then moves that way one frame at a time until the overlap ends.
        /// </summary>
        public async Task LeaveOverlap()
        {
            leaveOverlapDir = Vector2.zero;
            // The previous phase is saved so that the phase seen by callers, such as ResolveShoot
            // inside a turn, comes back unchanged.
            var lastPhase = phase;
            phase = Phase.RESOLVING_OVERLAP;
            var overlapCollider = Physics2D.OverlapCircle(transform.position, (float)projectile.radius.amount, GameSettings.I.avatarCollisionMask);
            var startRadius = 0f;
            if (overlapCollider != null)
            {
                await onLeaveOverlapStart.Invoke();
                while (leaveOverlapDir == Vector2.zero)
                {
                    // Each pass widens the ring by half a radius and tries every direction in
                    // surroundDirs in order, taking the first free one. With radius 20, the tests
                    // run at offsets 10, 20, 30 and so on until one direction is clear.
                    startRadius += projectile.radius.amount * 0.5f;
                    foreach (Vector2 dir in Vo.VoHelp2D.surroundDirs)
                    {
                        if (Physics2D.OverlapCircle((Vector2)transform.position + dir * startRadius, (float)projectile.radius.amount, GameSettings.I.avatarCollisionMask) == false)
                        {
                            leaveOverlapDir = dir;
                            break;
                        }
                    }
                }
                // Movement keeps going until the avatar's own position is clear, which can be
                // further than the test point that chose the direction.
                while (overlapCollider != null)
                {
                    // Moves at 1000 units per second of World.deltaTime, so World.Freeze-style
                    // time scaling also slows the crawl.
                    transform.position += (Vector3)(leaveOverlapDir * 1000f * World.deltaTime);
                    overlapCollider = Physics2D.OverlapCircle(transform.position, (float)projectile.radius.amount, GameSettings.I.avatarCollisionMask);
                    // Resumes after the next frame's physics, so the following overlap check runs
                    // against the updated frame.
                    await Await.NextUpdate().ConfigureAwait(this, FrameScheduler.AfterPhysics);
                }
                await onLeaveOverlapStop.Invoke();
            }
            // Runs even when nothing overlapped, so every call takes at least one frame before the
            // phase is restored.
            await Await.NextUpdate().ConfigureAwait(this);
            phase = lastPhase;
        }

        /// <summary>
        /// The readied ability's steps are cast to int, so fractions are dropped. Projectiles are
        /// aimed one after another, each Aim awaited in turn, and isAiming goes true only after the
        /// last one.
        /// </summary>
        public async Task AimProjectiles(Vector2 dir)
        {
            if (readiedAbility == null)
                Debug.LogError("Aiming without readied ability??");
            foreach (Projectile projectile in loadedProjectiles)
            {
                projectile.stepsRemaining = (int)readiedAbility.steps;
                await projectile.Aim(dir, readiedAbility);
            }           
            isAiming = true;
        }

        public async Task StopAiming()
        {
            foreach (Projectile projectile in loadedProjectiles)
            {
                await projectile.StopAiming();
            }
            isAiming = false;
        }

        /// <summary>
        /// Shoot tasks are started without being awaited, so all loaded projectiles move at the
        /// same time.
        /// </summary>
        public async Task ResolveShoot(float timeFactor = 1)
        {
            if (readiedAbility == null)
                Debug.LogError("Shooting without readied ability??");

            // Clears the flag directly without calling StopAiming on the projectiles.
            isAiming = false;
            shootTasks.Clear();

            foreach (Projectile projectile in loadedProjectiles)
            {
                projectile.stepsRemaining = (int)readiedAbility.steps;
                AddShootTask(projectile.Shoot(entity, timeFactor));
            }

            // Task.WhenAll copies the list when it is called, so tasks added through AddShootTask
            // during the wait would be missed. The loop checks the live list again until every
            // task in it has completed.
            while (shootTasks.Any(x => x.IsCompleted == false))
            {
                await Task.WhenAll(shootTasks).ConfigureAwait(this);
            }

            // Will just exit if overlap doesn't exist
            await LeaveOverlap().ConfigureAwait(this);
        }

        /// <summary>
        /// The phase shows RESOLVING_INPUT only while the weapon resolves; if that call throws,
        /// phase is never set back to IDLE.
        /// </summary>
        public async Task ResolveTurn()
        {
            phase = Phase.RESOLVING_INPUT;
            await weapon.ResolveTurn().ConfigureAwait(this);
            phase = Phase.IDLE;
        }

        public void AddShootTask(Task task)
        {
            shootTasks.Add(task);
        }

        /// <summary>
        /// Destroys the old essence's GameObject before swapping. Passing null clears the essence
        /// and still fires onEssenceChanged with null.
        /// </summary>
        public void SetEssence(Essence essence)
        {
            if (this.essence != null)
            {
                Destroy(this.essence.gameObject);
            }
            this.essence = essence;
            if (this.essence != null)
            {
                this.essence.SetAvatar(this);
            }
            onEssenceChanged?.Invoke(this.essence);
        }


        /// <summary>
        /// The prefab is instantiated as a child of this avatar and its ability is initialized with
        /// this GameObject. The added callback is invoked but not awaited, and the uses
        /// subscription makes the consumable remove itself when its uses reach zero.
        /// </summary>
        public void AddConsumable(Consumable consumablePrefab)
        {
            Consumable newConsumable = Instantiate(consumablePrefab, transform, false);
            newConsumable.ability.Initialize(gameObject);
            consumables.Add(newConsumable);
            onConsumableAdded?.Invoke(newConsumable);
            newConsumable.uses.onBecomeZero += OnConsumableUsesZero;
        }

        public void RemoveConsumable(Consumable consumable)
        {
            // Unsubscribing first keeps a later zero event on this resource from trying to remove
            // it a second time.
            consumable.uses.onBecomeZero -= OnConsumableUsesZero;
            onConsumableRemoved?.Invoke(consumable);
            consumables.Remove(consumable);
            Destroy(consumable.gameObject);
        }

        private void OnConsumableUsesZero(ResourceChangeRecord record)
        {
            // Finds the owning consumable by matching the exact uses Resource instance that raised
            // the event.
            RemoveConsumable(consumables.FirstOrDefault(x => x.uses == record.resource));
        }

        /// <summary>
        /// Only one effect per concrete type is kept. If an effect of the same type with value 2 is
        /// followed by another with value 3, a single instance gets Initialize(this, 2) and then
        /// OnDuplicateAdded(3), and the second prefab is never instantiated.
        /// </summary>
        public void AddStatusEffect(StatusEffect statusEffectPrefab, int value)
        {
            var existingStatusEffect = statusEffects.FirstOrDefault(x => x.GetType() == statusEffectPrefab.GetType());
            if (existingStatusEffect != null)
            {
                existingStatusEffect.OnDuplicateAdded(value);
                return;
            }
            StatusEffect newStatusEffect = Instantiate(statusEffectPrefab, transform, false);
            newStatusEffect.Initialize(this, value);
            statusEffects.Add(newStatusEffect);
            onStatusEffectAdded?.Invoke(newStatusEffect);
        }

        public void RemoveStatusEffect(StatusEffect statusEffect)
        {
            // The removed callback fires before the effect leaves the list and is destroyed, so
            // listeners still get a live object.
            onStatusEffectRemoved?.Invoke(statusEffect);
            statusEffects.Remove(statusEffect);
            Destroy(statusEffect.gameObject);
        }

        public void RemoveStatusEffectOfType(Type type)
        {
            // Matches the exact runtime type, so subclasses of the given type are not removed.
            var statusEffect = statusEffects.FirstOrDefault(x => x.GetType() == type);
            if (statusEffect != null)
            {
                RemoveStatusEffect(statusEffect);
            }
        }

        // Events
        private async Task OnDamaged(DamageRecord record)
        {
            // A dead avatar shows no feedback. Positive damage stamps the amount in red at a
            // random point 50 units away, shakes the camera scaled by damageApplied, and waits out
            // a short world freeze. Zero damage shows "Blocked!" with the blocked shake and no
            // freeze.
            if (isAlive)
            {
                Vector3 randPos = transform.position + (Vector3)Vo.VoHelp2D.GetRandomDir() * 50f;
                if (record.damageRecieved > 0)
                {
                    SingletonManager<VoStampManager>.I.Stamp($"-{record.damageRecieved}", Color.red, randPos, VisualSettings.I.genericStamp);
                    VoSingleton<WorldCamera>.I.shaker.Shake(damageShake, record.damageApplied);
                    World.Freeze(0.01f);
                    await World.WaitUntilUnfrozen().ConfigureAwait(this);
                }
                else
                {
                    SingletonManager<VoStampManager>.I.Stamp("Blocked!", Color.white, randPos, VisualSettings.I.genericStamp);
                    VoSingleton<WorldCamera>.I.shaker.Shake(blockedShake, record.damageApplied);
                }
            }
        }

        /// <summary>
        /// Ends the whole fight as a player death whenever this avatar's Entity dies.
        /// </summary>
        private void OnDied(DeathRecord record)
        {
            VoSingleton<FightManager>.I.EndFight(EndCondition.PLAYER_DIED);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;
            // The editor gizmo draws startingPickupRadius scaled by 200, not the live pickupRadius
            // set on the collector.
            Gizmos.DrawWireSphere(transform.position, startingPickupRadius * 200f);
            Gizmos.color = Color.white;
        }
    }
}
