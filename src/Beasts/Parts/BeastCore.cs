/*
 * Core part tied to a BeastBone above it. On death it tells the beast and then kills the bone;
 * regeneration restores the bone and then resurrects the entity. The onDie hook follows the
 * enabled state.
 */
namespace BeastBreaker.Beasts.Parts;

using BeastBreaker.Records;
using UnityEngine;

public class BeastCore : BeastBreakable
{
    public BeastBone bone { get; private set; }

    protected override GameLayer layer => GameLayer.BeastCore;
    protected override string tag => "BeastCore";

    protected override void Awake()
    {
        base.Awake();
        bone = GetComponentInParent<BeastBone>();

        // Only logs, so bone stays null and OnDie or OnRegenerate would then throw.
        if (bone == null) Debug.LogError("ERROR: BeastCore requires a bone parent!", this);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        entity.onDie += OnDie;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        entity.onDie -= OnDie;
    }

    public void OnDie(DeathRecord record)
    {
        // The beast is told before the bone dies, and the call is skipped when no Beast was found
        // above this part.
        if (beast != null) beast.OnCoreDie(this, record);
        bone.Die(record);
    }

    public void OnRegenerate()
    {
        bone.Regenerate();
        entity.Resurrect(0);
    }
}
