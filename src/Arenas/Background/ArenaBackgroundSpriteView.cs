using UnityEngine;

namespace BeastBreaker.Arenas.Background
{
    public class ArenaBackgroundSpriteView : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;


        public void Initialize(ArenaBackgroundBrushDefinition definition)
        {
            spriteRenderer.sprite = definition.sprites[Random.Range(0, definition.sprites.Length)];
        }
    }
}
