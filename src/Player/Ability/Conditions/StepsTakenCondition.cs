/*
 * Compares how many steps the projectile has moved with threshold through the base Compare helper;
 * an event with no projectile passes.
 */
namespace BeastBreaker.Player.Ability.Conditions
{
    public class StepsTakenCondition : PlayerAbilityEffectCondition
    {
        public CompareOp comparison;
        public int threshold;
        
        public override bool CheckCondition(CheckConditionData conditionData)
        {
            if (conditionData.projectile == null)
                return true;
            
            return Compare(comparison, conditionData.projectile.stepsMoved, threshold);
        }
    }
}
