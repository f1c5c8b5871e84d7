/*
 * Names the five beast conditions that effects and modifiers refer to.
 */
namespace BeastBreaker.Beasts.Conditions
{
    public enum BeastConditionType
    {
        Anger,
        Scar,
        Slow,
        Stun,
        Weakness,
    }
}
