/*
 * Weakness sets damageModifier to 0.5 on every BeastAttack under the beast, inactive ones
 * included, from Awake until the component is destroyed. Its instant effect lowers strength by
 * one, never below one.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;
using BeastBreaker.Beasts;
using UnityEngine;

public class WeakCondition : BeastCondition
{
    public override BeastConditionType conditionType => BeastConditionType.Weakness;

    protected override void StartEvents()
    {
        foreach (var attack in beast.transform.GetComponentsInChildren<BeastAttack>(true))
            attack.damageModifier = 0.5f;
    }

    protected override void StopEvents()
    {
        // Restores to a fixed 1 rather than an earlier value, so any other modifier on these
        // attacks is overwritten.
        foreach (var attack in beast.transform.GetComponentsInChildren<BeastAttack>(true))
            attack.damageModifier = 1f;
    }

    public override async Task ApplyInstantEffect()
    {
        if ((int) beast.stats.strength > 1) beast.stats.strength.Lose(1);
    }
}
