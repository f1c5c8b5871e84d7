/*
 * Holds one attack's data: who dealt it, the target entity, the damage resource and the impact
 * record, all set by the constructor.
 */
using BeastBreaker.Resources;

namespace BeastBreaker.Records {

  public class AttackRecord {

    public IDamageDealer attacker;
    public Entity        targetEntity;
    public Resource      damage;
    public ImpactRecord  ImpactRecord;

    /// <summary>
    /// Null when the attacker is not an Entity.
    /// </summary>
    public Entity attackingEntity => attacker as Entity;

    public AttackRecord(IDamageDealer damageDealer, Entity target,
                        Resource damageResource, ImpactRecord impact) {
      attacker = damageDealer;
      targetEntity = target;
      damage = damageResource;
      ImpactRecord = impact;
    }

  }

}
