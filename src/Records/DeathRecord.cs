
/*
 * Records which damage dealer killed which entity and whether the kill is flagged as coming from
 * touch.
 */
namespace BeastBreaker.Records
{
    public class DeathRecord
    {
        public IDamageDealer attacker;
        public Entity targetEntity;
        public bool diedFromTouch;

        public DeathRecord(IDamageDealer damageDealer, Entity target, bool fromTouch)
        {
            attacker = damageDealer;
            targetEntity = target;
            diedFromTouch = fromTouch;
        }

        /// <summary>
        /// Null when the damage dealer is not an Entity, since the as-cast yields null.
        /// </summary>
        public Entity attackingEntity => attacker as Entity;
    }
}
