/*
 * Checks GameManager.BounceAndSnapVectorOffOfSurface with a steep and a grazing incoming
 * direction. Each result must be a unit vector at a whole number of snap steps that points away
 * from the surface.
 */
using UnityEngine;
using Vo;
using Xunit;

namespace BeastBreaker.Tests
{
    public class BounceTests
    {
        [Theory]
        [InlineData(1f, -1f, 0f, 1f)]
        [InlineData(1f, -0.05f, 0f, 1f)]
        public void ABounceLeavesTheSurfaceInOneOf32Directions(float dirX, float dirY, float normalX, float normalY)
        {
            var normal = new Vector2(normalX, normalY);

            Vector2 result = GameManager.BounceAndSnapVectorOffOfSurface(new Vector2(dirX, dirY).normalized, normal);

            float steps = VoHelp2D.GetAngle(result) / (360f / GameManager.NUM_SNAP_DIRECTIONS);
            Assert.Equal(Mathf.Round(steps), steps, 3);
            Assert.True(Vector2.Dot(result, normal) > 0.1f);
            Assert.Equal(1f, result.magnitude, 3);
        }
    }
}
