/*
 * Read-only values shared across the game: the arena's aspect and center ratios, and the largest
 * grind angle.
 */
namespace BeastBreaker
{
    public static class Constants
    {
        public static readonly float ARENA_ASPECT_RATIO = 1.25f;
        public static readonly float ARENA_CENTER_RATIO = 0.5f;
        public static readonly float MAX_GRIND_ANGLE = 30f;
    }
}
