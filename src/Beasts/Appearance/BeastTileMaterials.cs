/*
 * Serializable pair of materials for a tile's inner and outer meshes, editable in the inspector.
 */
namespace BeastBreaker.Beasts.Appearance;

using System;
using UnityEngine;

[Serializable]
public class BeastTileMaterials
{
    public Material innerMaterial;
    public Material outerMaterial;
}
