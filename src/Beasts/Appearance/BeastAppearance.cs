/*
 * Pushes one material set for each part type to every scale, barrier and core under the beast.
 * Each part gets a BeastTileAppearance, which is added if missing and decides which of the
 * materials it takes. By default this runs once in Start.
 */
namespace BeastBreaker.Beasts.Appearance;

using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using UnityEngine;

public class BeastAppearance : MonoBehaviour
{
    public BeastTileMaterials scaleMaterials;
    public BeastTileMaterials barrierMaterials;
    public BeastTileMaterials coreMaterials;

    /// <summary>
    /// Not applied here; BeastScale reads it for MakeGold.
    /// </summary>
    [Space(16)]
    [RequireReference] public Material goldScaleMaterial;

    [Tooltip("Should the materials be applied when the beast spawns")]
    public bool applyOnStart = true;

    private void Start()
    {
        if (applyOnStart) PropagateAllMaterials();
    }

    /// <summary>
    /// GetComponentsInChildren is called without includeInactive, so only active parts are reached,
    /// and parts activated later need another call.
    /// </summary>
    public void PropagateMaterials<T>(BeastTileMaterials materials) where T : BeastPart
    {
        foreach (T comp in GetComponentsInChildren<T>())
        {
            if (comp.TryGetComponent(out BeastTileAppearance appear))
            {
                appear.OnPropagateMaterials(materials);
            }
            else
            {
                // Adding the component at runtime lets parts without one still receive the
                // materials.
                comp.gameObject.AddComponent<BeastTileAppearance>().OnPropagateMaterials(materials);
            }
        }
    }

    public void PropagateAllMaterials()
    {
        PropagateMaterials<BeastScale>(scaleMaterials);
        PropagateMaterials<BeastBarrier>(barrierMaterials);
        PropagateMaterials<BeastCore>(coreMaterials);
    }
}
