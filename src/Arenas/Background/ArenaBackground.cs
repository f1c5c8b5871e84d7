/*
 * Draws, in the editor while selected, a white outline of the arena rectangle for this
 * background's size. It uses Arena's static dimension helper, so the outline follows the same
 * aspect ratio as the live arena.
 */
namespace BeastBreaker.Arenas.Background;

using UnityEngine;

public class ArenaBackground : MonoBehaviour
{
    public GameObject backgroundObject;
    /// <summary>
    /// Passed as the arena width, so 10000 outlines a rectangle 10000 wide and 10000 divided by the
    /// aspect ratio tall.
    /// </summary>
    public float size = 10000;

    private void OnDrawGizmosSelected()
    {
        Vector2 size = Arena.GetArenaDimensions(this.size);
        float left = -size.x / 2;
        float right = size.x / 2;
        float top = size.y / 2;
        float bottom = -size.y / 2;

        Gizmos.color = Color.white;

        Gizmos.DrawLine(new Vector2(left, bottom), new Vector2(right, bottom));
        Gizmos.DrawLine(new Vector2(right, bottom), new Vector2(right, top));
        Gizmos.DrawLine(new Vector2(right, top), new Vector2(left, top));
        Gizmos.DrawLine(new Vector2(left, top), new Vector2(left, bottom));
    }
}
