/*
 * Holds the arena's rectangle, centered on the world origin, and answers whether a point lies in a
 * named area. SetArenaSize stores the width and places the four wall colliders just outside the
 * edges, then raises onArenaSetup. Height comes from width through Constants.ARENA_ASPECT_RATIO.
 * Every edge property is derived from size, so all of them read zero until SetArenaSize has run.
 */
namespace BeastBreaker.Arenas;

using System;
using UnityEngine;


public class Arena : MonoBehaviour
{
    [Header("Collision")]
    public BoxCollider2D topWall;
    public BoxCollider2D bottomWall;
    public BoxCollider2D leftWall;
    public BoxCollider2D rightWall;

    /// <summary>
    /// size is the arena width. Example: size 20 with an aspect ratio of 2 gives height 10, left
    /// -10, right 10, top 5 and bottom -5.
    /// </summary>
    public float size { get; private set; }

    public float width => size;
    public float height => size / Constants.ARENA_ASPECT_RATIO;

    public float left => -width / 2;
    public float right => width / 2;
    public float top => height / 2;
    public float bottom => -height / 2;

    public event Action onArenaSetup;

    public void SetArenaSize(float size)
    {
        this.size = size;

        // Each wall is 1000 units thick and is offset by half that, so its inner face sits exactly
        // on an arena edge. The walls also reach 1000 past each end so the corners are closed.
        float edgeWidth = 1000;

        topWall.transform.position = new Vector2(0, top + edgeWidth / 2);
        topWall.size = new Vector2(width + edgeWidth * 2, edgeWidth);

        bottomWall.transform.position = new Vector2(0, bottom - edgeWidth / 2);
        bottomWall.size = new Vector2(width + edgeWidth * 2, edgeWidth);

        leftWall.transform.position = new Vector2(left - edgeWidth / 2, 0);
        leftWall.size = new Vector2(edgeWidth, height + edgeWidth * 2);

        rightWall.transform.position = new Vector2(right + edgeWidth / 2, 0);
        rightWall.size = new Vector2(edgeWidth, height + edgeWidth * 2);

        // Raised only after the walls have moved, so subscribers read the final bounds.
        onArenaSetup?.Invoke();
    }

    /// <summary>
    /// InBounds and CenterOfArena include their borders, and OutOfBounds and EdgeOfArena are their
    /// exact complements. The triangles split on aspect-scaled diagonals. North and South take
    /// points on a diagonal (&lt;=), while East and West use a strict &lt;, so the origin is in
    /// NorthTriangle only. Quadrants are overlapping half-planes, with zero going to North and
    /// East. Unlisted values return false.
    /// </summary>
    public bool IsPointInArea(Vector3 point, ArenaArea area) => area switch
    {
        ArenaArea.Anywhere => true,
        ArenaArea.InBounds => (left <= point.x && point.x <= right) && (bottom <= point.y && point.y <= top),
        ArenaArea.OutOfBounds => (left > point.x || point.x > right) || (bottom > point.y || point.y > top),
        ArenaArea.CenterOfArena => (-width * Constants.ARENA_CENTER_RATIO / 2 <= point.x && point.x <= width * Constants.ARENA_CENTER_RATIO / 2) && (-height * Constants.ARENA_CENTER_RATIO / 2 <= point.y && point.y <= height * Constants.ARENA_CENTER_RATIO / 2),
        ArenaArea.EdgeOfArena => (-width * Constants.ARENA_CENTER_RATIO / 2 > point.x || point.x > width * Constants.ARENA_CENTER_RATIO / 2) || (-height * Constants.ARENA_CENTER_RATIO / 2 > point.y || point.y > height * Constants.ARENA_CENTER_RATIO / 2),
        ArenaArea.NorthTriangle => point.y >= 0 && Mathf.Abs(point.x) <= point.y * Constants.ARENA_ASPECT_RATIO,
        ArenaArea.EastTriangle => point.x >= 0 && Mathf.Abs(point.y) * Constants.ARENA_ASPECT_RATIO < point.x,
        ArenaArea.SouthTriangle => point.y < 0 && Mathf.Abs(point.x) <= -point.y * Constants.ARENA_ASPECT_RATIO,
        ArenaArea.WestTriangle => point.x < 0 && Mathf.Abs(point.y) * Constants.ARENA_ASPECT_RATIO < -point.x,
        ArenaArea.NorthQuadrant => point.y >= 0,
        ArenaArea.EastQuadrant => point.x >= 0,
        ArenaArea.SouthQuadrant => point.y < 0,
        ArenaArea.WestQuadrant => point.x < 0,
        _ => false,
    };

    /// <summary>
    /// Static form of width and height, for callers that have no Arena instance, such as
    /// ArenaBackground.
    /// </summary>
    public static Vector2 GetArenaDimensions(float size)
    {
        return new Vector2(size, size / Constants.ARENA_ASPECT_RATIO);
    }
}
