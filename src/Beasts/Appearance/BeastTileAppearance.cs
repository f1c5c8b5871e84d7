/*
 * Sets a tile's inner and outer mesh materials and rebuilds the meshes. During propagation, a slot
 * that already has a local material is left alone, so per-tile choices win over the beast-wide
 * set.
 */
namespace BeastBreaker.Beasts.Appearance;

using BeastBreaker.Beasts.Tiles;
using UnityEngine;

[RequireComponent(typeof(Tile))]
public class BeastTileAppearance : MonoBehaviour
{
    public BeastTileMaterials materials;

    /// <summary>
    /// newMaterials goes onto the meshes but is not stored in materials, so a later call still sees
    /// the local slots as empty and applies again.
    /// </summary>
    public void OnPropagateMaterials(BeastTileMaterials newMaterials)
    {
        Tile tile = GetComponent<Tile>();

        // A missing materials object is created empty, so both slots count as unset.
        if (materials == null) materials = new BeastTileMaterials();
        if (materials.innerMaterial == null && newMaterials.innerMaterial != null) ApplyMaterial(tile.innerTile, newMaterials.innerMaterial);
        if (materials.outerMaterial == null && newMaterials.outerMaterial != null && tile.hasOuterTile) ApplyMaterial(tile.outerTile, newMaterials.outerMaterial);
    }

    /// <summary>
    /// Uses only the local materials, null slots included.
    /// </summary>
    public void ApplyMaterials()
    {
        Tile tile = GetComponent<Tile>();

        ApplyMaterial(tile.innerTile, materials.innerMaterial);
        if (tile.hasOuterTile) ApplyMaterial(tile.outerTile, materials.outerMaterial);
    }

    private void ApplyMaterial(MeshGenerator tile, Material material)
    {
        tile.material = material;
        // Generate runs right after assignment so the mesh is rebuilt with the new material.
        tile.Generate();
    }
}
