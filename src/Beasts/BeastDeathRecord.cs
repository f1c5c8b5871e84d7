/*
 * Holds an attacking entity and a target beast together, both set by the constructor.
 */
using Vo;

namespace BeastBreaker.Beasts
{
    public class BeastDeathRecord
    {
        public Entity attackingEntity;
        public Beast targetBeast;

        public BeastDeathRecord(Entity attacker, Beast target)
        {
            this.attackingEntity = attacker;
            this.targetBeast = target;
        }
    }
}
