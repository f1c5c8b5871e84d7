/*
 * Serves as the base for effects that sit under a PlayerAbilityEvent and act for its ability.
 * Initialize stores the parent event and collects the condition components on the same GameObject.
 * CheckConditions combines those conditions in All or Any mode. DealDamage hits entities and then
 * reports each hit to the ability, so dealt-damage listeners run after the target has been
 * damaged. CheckConditionData carries the ability and, optionally, the projectile and impact that
 * conditions inspect.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Records;
using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    public abstract class PlayerAbilityEffect : MonoBehaviour
    {
        public enum ConditionMode
        {
            All,
            Any,
        }

        public ConditionMode conditionMode;
        /// <summary>
        /// Read through the parent event, so it is usable only after Initialize.
        /// </summary>
        protected PlayerAbility ability
        {
            get
            {
                return parentEvent.ability;
            }
        }
        protected PlayerAbilityEvent parentEvent;
        private PlayerAbilityEffectCondition[] conditions;

        public void Initialize(PlayerAbilityEvent abilityEvent)
        {
            this.parentEvent = abilityEvent;
            conditions = GetComponents<PlayerAbilityEffectCondition>();
        }

        /// <summary>
        /// -1 is the not-found value that the event and ability lookups skip past.
        /// </summary>
        public virtual Variable GetVariable(string variableName)
        {
            Debug.LogWarning($"{name}: undefined variable '{variableName}' is not implemented.");
            return -1;
        }

        /// <summary>
        /// An empty condition list passes in either mode. All starts true and fails at the first
        /// unmet condition; Any starts false and passes at the first met one. For example, Any over
        /// [false, true] returns true at the second condition.
        /// </summary>
        public bool CheckConditions(CheckConditionData conditionData)
        {
            bool didMeetConditions = conditionMode == ConditionMode.All || conditions.Length == 0;
            for (int i = 0; i < conditions.Length; i++)
            {
                var condition = conditions[i];
                var didMeet = condition.CheckCondition(conditionData);
                if (!didMeet)
                {
                    if (conditionMode == ConditionMode.All)
                    {
                        didMeetConditions = false;
                        break;
                    }
                }
                else
                {
                    if (conditionMode == ConditionMode.Any)
                    {
                        didMeetConditions = true;
                        break;
                    }
                }
            }

            return didMeetConditions;
        }

        /// <summary>
        /// The damage is awaited before the report, so dealt-damage listeners see the entity after
        /// it has been hit.
        /// </summary>
        protected async Task DealDamage(int damage, Projectile projectile, ImpactRecord impact, Entity entity)
        {
            await entity.Damage(damage, projectile.entity, impact);
            if (impact == null)
            {
                // An AoE hit has no impact: the effects on dealt damage read the hit entity from this one
                impact = new ImpactRecord(projectile, entity.transform.position, projectile.moveDir, projectile.moveDir, Vector2.zero, 1, false, false);
                impact.AddEntity(entity);
            }
            await ability.OnDealtDamage(damage, projectile, impact);
        }

        /// <summary>
        /// Entities are damaged one after another, each reported before the next is hit.
        /// </summary>
        protected async Task DealDamage(int damage, Projectile projectile, ImpactRecord impact, List<Entity> targetEntities)
        {
            foreach (var entity in targetEntities)
            {
                await DealDamage(damage, projectile, impact, entity);
            }
        }

        /// <summary>
        /// Valid when the nearest PlayerAbilityEvent on this object or an ancestor expects an
        /// interface that this effect implements.
        /// </summary>
        public bool IsParentValid()
        {
            var abilityEvent = GetComponentInParent<PlayerAbilityEvent>();
            return abilityEvent != null && abilityEvent.eventInterfaceType.IsInstanceOfType(this);
        }
    }

    public struct CheckConditionData
    {
        public readonly PlayerAbility ability;
        public readonly Projectile projectile;
        public readonly ImpactRecord impact;

        public CheckConditionData(PlayerAbility ability, Projectile projectile = null, ImpactRecord impact = null)
        {
            this.ability = ability;
            this.projectile = projectile;
            this.impact = impact;
        }
    }
}
