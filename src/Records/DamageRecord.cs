
/*
 * Records how one damage event changed a target (health before and after, damage applied and block
 * removed); the constructor sets only the participants and the impact.
 */
namespace BeastBreaker.Records {

  public class DamageRecord {

    public IDamageDealer attacker;

    public Entity attackingEntity => attacker as Entity;

    public Entity targetEntity;

    public int initialHealth;
    public int damageApplied;
    public int blockRemoved;
    public int resultHealth;
    /// <summary>
    /// Derived from the two health values, so 10 initial and 7 result health give 3, whatever
    /// damageApplied holds.
    /// </summary>
    public int damageRecieved => initialHealth - resultHealth;

    public ImpactRecord ImpactRecord;

    public DamageRecord(IDamageDealer damageDealer, Entity target, ImpactRecord impact) {
      attacker = damageDealer;
      targetEntity = target;
      ImpactRecord = impact;
    }

  }

}
