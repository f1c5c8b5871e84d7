/*
 * Base component for anything that can be attacked, damaged, killed or brought back. Each entity
 * registers in the static allEntities set while it is enabled, and the team turn helpers walk that
 * set. Damage follows a fixed order: onAttacked listeners run first, then block absorbs what it
 * can, health drops, onDamaged runs, and Die is called when health is empty. All callbacks are
 * awaited in turn, so each stage finishes before the next one starts.
 */
using BeastBreaker.Records;
using BeastBreaker.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Vo;
using BeastBreaker.Player;

namespace BeastBreaker
{
    [DisallowMultipleComponent]
    public class Entity : VoBehaviour, IDamageDealer
    {
        /// <summary>
        /// Holds only enabled entities, because OnEnable adds to it and OnDisable removes from it.
        /// </summary>
        public static HashSet<Entity> allEntities = new HashSet<Entity>();

        public EntityTeam team = EntityTeam.BEAST_1;

        /// <summary>
        /// Each callback is awaited by the method that fires it, so a long handler holds up the
        /// caller.
        /// </summary>
        public AsyncCallback onTurnStart = new AsyncCallback();
        public AsyncCallback onTurnEnd = new AsyncCallback();

        public AsyncCallback<ImpactRecord> onImpacted = new AsyncCallback<ImpactRecord>();
        public AsyncCallback<AttackRecord> onAttacked = new AsyncCallback<AttackRecord>();
        public AsyncCallback<DamageRecord> onDamaged = new AsyncCallback<DamageRecord>();
        public AsyncCallback<DeathRecord> onDie = new AsyncCallback<DeathRecord>();
        public AsyncCallback onResurrect = new AsyncCallback();

        Resource _health = new Resource();
        Resource _block = new Resource();

        /// <summary>
        /// Set by Die and cleared by Resurrect. It makes repeated Die calls do nothing and makes
        /// isAlive false.
        /// </summary>
        bool didDie;

        // -----------------------

        public virtual bool isAlive => isActiveAndEnabled && !didDie;

        /// <summary>
        /// These flags depend on the components cached in Awake, so they stay false for anything
        /// read before Awake runs.
        /// </summary>
        public bool isAvatar => avatar != null;
        public bool isProjectile => projectile != null;
        public BeastBreaker.Player.Avatar avatar { get; private set; }
        public Projectile projectile { get; private set; }

        /// <summary>
        /// Virtual so that subclasses can supply different health and block resources; Damage and
        /// Die always go through these properties.
        /// </summary>
        public virtual Resource health => _health;
        public virtual Resource block=> _block;

        public bool isInvulnerable { get; set; }
        /// <summary>
        /// This covers the scale, core and barrier layers, but not the breakable layer.
        /// </summary>
        public bool isBeastComponent => isBeastScale || isBeastCore || isBeastBarrier;
        public bool isBeastScale => gameObject.layer == (int)GameLayer.BeastScale;
        public bool isBeastBreakable => gameObject.layer == (int)GameLayer.BeastBreakable;
        public bool isBeastCore => gameObject.layer == (int)GameLayer.BeastCore;
        public bool isBeastBarrier => gameObject.layer == (int)GameLayer.BeastBarrier;

        public string damageDealerName => name;

        protected virtual void Awake()
        {
            avatar = GetComponent<BeastBreaker.Player.Avatar>();
            projectile = GetComponent<Projectile>();
        }

        private void OnEnable()
        {
            allEntities.Add(this);
        }

        private void OnDisable()
        {
            allEntities.Remove(this);
        }

        // ------------

        public virtual async Task Impact(ImpactRecord impact)
        {
            await onImpacted.Invoke(impact);
        }

        public virtual async Task Damage(int amount, IDamageDealer attacker, ImpactRecord impact = null, bool ignoreBlock = false)
        {
            // Attack: [Entity] -> [Entity]
            // - Change protections
            // Damage: [Entity] -> [Entity]
            // - Change impact
            // Die

            // Damage to do
            Resource damage = new Resource(amount);
            // onAttacked runs before any block or health changes, and damage.amount is only read
            // after it completes.
            AttackRecord atkDatum = new AttackRecord(attacker, this, damage, impact);
            await onAttacked.Invoke(atkDatum);

            // Did we block them?
            if (damage.amount == 0 || isInvulnerable)
            {
                // Zero damage or invulnerability ends the call here, with no onDamaged and no
                // death.
                return;
            }

            // Damage them
            DamageRecord dfnDatum = new DamageRecord(attacker, this, impact);
            dfnDatum.initialHealth = health.amount;
            // damageApplied records the amount before block is taken away.
            dfnDatum.damageApplied = damage.amount;
            if (!ignoreBlock)
            {
                // For example, with block 2 and damage 5, blockRemoved is 2 and health loses 3.
                // With block 7 and damage 5, blockRemoved is 5, block is left at 2 and health
                // loses nothing. When ignoreBlock is set, blockRemoved keeps the value
                // DamageRecord starts with.
                dfnDatum.blockRemoved = Mathf.Min(block.amount, damage.amount);
            }

            // Remove the block, and record it
            damage.Lose(dfnDatum.blockRemoved);
            block.Lose(dfnDatum.blockRemoved);

            // Lose health and tell external parties how much we lost
            health.Lose(damage.amount);
            dfnDatum.resultHealth = health.amount;

            // Perform DamageInvoke
            await onDamaged.Invoke(dfnDatum);

            // Die if health is empty
            if (health.isEmpty)
            {
                // fromTouch is true only when an impact was given. fromDamage is true so that Die
                // does not fire onAttacked a second time.
                await Die(attacker, impact != null, true);
            }
        }

        public virtual async Task Die(IDamageDealer attacker, bool fromTouch, bool fromDamage = false, bool overrideInvulnerable = false)
        {
            // If we already died, ignore
            if (didDie)
            {
                return;
            }

            // If we are invulnerable, ignore
            if (isInvulnerable && !overrideInvulnerable)
            {
                return;
            }

            if (!fromDamage)
            {
                // A death that does not come from Damage still fires onAttacked, with the health
                // resource itself as the damage. Listeners cannot stop the death here.
                AttackRecord attack = new AttackRecord(attacker, this, health, null);
                await onAttacked.Invoke(attack);
            }

            // The flag is set before onDie runs, so any Die call made from an onDie listener
            // returns at once.
            didDie = true;
            health.LoseAll();
            await onDie.Invoke(new DeathRecord(attacker, this, fromTouch));
        }

        public virtual async Task Resurrect(int withHealth = 0)
        {
            didDie = false;

            // A withHealth of zero means a full refill; for example, Resurrect(3) sets health to 3
            // instead.
            if (withHealth == 0)
            {
                health.FillToMax();
            }
            else
            {
                health.SetAmount(withHealth);
            }

            await onResurrect.Invoke();
        }

        /// <summary>
        /// An entity counts as linked to itself, or to a RedirectEntity that targets it. Only one
        /// redirect hop is followed, and if both are RedirectEntity only entity1's target is
        /// compared.
        /// </summary>
        public static bool IsLinked(Entity entity1, Entity entity2)
        {
            if (entity1 == entity2)
            {
                return true;
            }

            // We try to handle in both directions...
            if (entity1 is RedirectEntity)
            {
                return (entity1 as RedirectEntity).targetEntity == entity2;
            }
            else if (entity2 is RedirectEntity)
            {
                return (entity2 as RedirectEntity).targetEntity == entity1;
            }

            return false;
        }

        public static async Task StartTurnForTeam(EntityTeam team)
        {
            // The query is copied to a list because entities can be enabled or disabled during the
            // awaited turns, and that changes allEntities while the loop runs.
            var entities = (from e in allEntities where e.team == team select e).ToList();

            foreach (Entity entity in entities)
            {
                // Turns run one entity at a time; each entity's onTurnStart finishes before the
                // next one begins.
                await entity.StartTurn();
            }
        }

        public static async Task EndTurnForTeam(EntityTeam team)
        {
            var entities = (from e in allEntities where e.team == team select e).ToList();

            foreach (Entity entity in entities)
            {
                await entity.EndTurn();
            }
        }

        protected virtual async Task StartTurn()
        {
            // When this setting is on, block is cleared at the start of the entity's own turn,
            // before its onTurnStart listeners run.
            if (GameSettings.I.removeBlockAtEndOfTurn)
            {
                block.LoseAll();
            }

            await onTurnStart.Invoke();
        }

        protected virtual async Task EndTurn()
        {
            await onTurnEnd.Invoke();
        }

        // ------------

        [ContextMenu("Die")]
        async void DebugDie()
        {
            // Editor context menu shortcut that kills the entity with no attacker and no touch.
            await Die(null, false);
        }

        [ContextMenu("Damage")]
        async void DebugDamage()
        {
            // Editor context menu shortcut that deals 1 damage with no attacker or impact.
            await Damage(1, null);
        }
    }
}
