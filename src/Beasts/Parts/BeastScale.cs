/*
 * Scale part that registers in the beast's allScales, reports its death to the beast and
 * reactivates its object on resurrection. It can swap its tile material to the gold material on
 * the beast's BeastAppearance and back.
 */
namespace BeastBreaker.Beasts.Parts;

using System.Threading.Tasks;
using BeastBreaker.Beasts.Appearance;
using BeastBreaker.Records;
using UnityEngine;

[DisallowMultipleComponent]
public class BeastScale : BeastBreakable
{
    protected override GameLayer layer => GameLayer.BeastScale;
    protected override string tag => "BeastScale";

    private BeastAppearance beastAppearance;

    protected override void Awake()
    {
        base.Awake();

        // Hooked in Awake rather than OnEnable so a deactivated scale still gets OnResurrect,
        // which switches it back on.
        entity.onDie += OnDie;
        entity.onResurrect += OnResurrect;

        // Awake runs on first activation, so a scale that starts inactive is not listed until it
        // is first enabled.
        beast.allScales.Add(this);

        // MakeGold needs a BeastAppearance on the beast root; without one this stays null.
        beastAppearance = beast.GetComponent<BeastAppearance>();
    }

    private void OnDestroy()
    {
        entity.onDie -= OnDie;
        entity.onResurrect -= OnResurrect;
    }

    private async Task OnDie(DeathRecord death)
    {
        if (beast != null) await beast.OnScaleDestroyed(this);
    }

    private void OnResurrect()
    {
        gameObject.SetActive(true);
    }

    public void MakeGold()
    {
        tile.OverrideMaterial(beastAppearance.goldScaleMaterial);
    }

    public void UnmakeGold()
    {
        tile.ResetMaterial();
    }
}
