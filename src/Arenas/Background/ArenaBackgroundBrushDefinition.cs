/*
 * Editor-created asset that pairs a set of sprites with an ArenaBackgroundSpriteView prefab.
 */
namespace BeastBreaker.Arenas.Background;

using UnityEngine;

[CreateAssetMenu(fileName = "NewBrushDefinition", menuName = "Beast Breaker/Arena/Brush", order = 0)]
public class ArenaBackgroundBrushDefinition : ScriptableObject
{
    public Sprite[] sprites;
    public ArenaBackgroundSpriteView prefab;
}
