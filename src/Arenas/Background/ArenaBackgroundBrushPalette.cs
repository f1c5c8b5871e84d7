/*
 * Editor-created asset that groups several brush definitions into one array.
 */
namespace BeastBreaker.Arenas.Background;

using UnityEngine;

[CreateAssetMenu(fileName = "NewBrushPalette", menuName = "Beast Breaker/Arena/Brush Palette", order = 0)]
public class ArenaBackgroundBrushPalette : ScriptableObject
{
    public ArenaBackgroundBrushDefinition[] brushes;
}
