/*
 * Base for conditions attached to a beast. Awake caches the Beast, sets a duration of 2 and hooks
 * TickDownDuration to the beast's end of turn, which OnDestroy unhooks. Each end of turn loses
 * one; at zero the beast's buildup for this condition type is reset and the component destroys
 * itself, so a condition lasts two turns.
 */
namespace BeastBreaker.Beasts.Conditions;

using System.Threading.Tasks;
using BeastBreaker.Resources;
using UnityEngine;

public abstract class BeastCondition : MonoBehaviour
{
    protected Beast beast;
    public Resource duration { get; protected set; }
    /// <summary>
    /// True on the last turn: the first end of turn takes the duration from 2 to 1.
    /// </summary>
    public bool isFading => (int) duration == 1;

    public abstract BeastConditionType conditionType { get; }

    protected abstract void StartEvents();
    protected abstract void StopEvents();

    public abstract Task ApplyInstantEffect();

    private void Awake()
    {
        // Needs a Beast on the same object; without one, beast is null and the subscription below
        // throws.
        beast = GetComponent<Beast>();
        duration = new Resource(2, Resource.NoMax);

        beast.onEndTurn += TickDownDuration;
        StartEvents();
    }

    private void OnDestroy()
    {
        beast.onEndTurn -= TickDownDuration;
        StopEvents();
    }

    protected virtual async Task TickDownDuration()
    {
        duration.Lose(1);

        if ((int) duration <= 0)
        {
            // Awaited before Destroy so the reset finishes while this component still exists.
            await beast.ResetConditionBuildup(conditionType);
            Destroy(this);
        }
    }
}
