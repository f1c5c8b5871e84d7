/*
 * Builds scale pattern generators and tile shapes in the opened battle scene, then checks the
 * geometry they produce through their colliders and outline areas. Generator makes a 400 by 400
 * square soft outline, and when a pattern is named, also a hard outline halved in x, so it spans x
 * -100 to 100. Shape<T> adds a bare tile shape component to be set up by hand. The last tests
 * cover ScalePreviewStart's printed report and the beast's tile adjacency.
 */
using System;
using System.IO;
using System.Linq;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.ScalePattern;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using UnityEngine;
using Vo;
using Xunit;

namespace BeastBreaker.Tests
{
    public class ShapeTests
    {
        [Fact]
        public void APreviewOfASingleScaleCoversTheOutline()
        {
            // Only the scene set up by Play.Open is needed here; the returned Play is not used.
            Play.Open();
            ScalePatternGenerator generator = Generator(null);

            generator.ShowPreview();

            Collider2D scale = generator.generatedPreview.GetComponentsInChildren<PolygonCollider2D>().Single();
            Assert.True(scale.OverlapPoint(new Vector2(0f, 0f)));
            // The outline edge is at x 200. The scale covers 201 but not 210, so it reaches a
            // little past the edge.
            Assert.True(scale.OverlapPoint(new Vector2(201f, 0f)));
            Assert.False(scale.OverlapPoint(new Vector2(210f, 0f)));
            Assert.Equal(2, scale.GetComponentsInChildren<MeshGenerator>().Length);
        }

        [Fact]
        public void EachPatternCutsTheOutlineIntoScalesInsideTheHardOutline()
        {
            Play.Open();
            foreach (string pattern in new[] { "Grid", "Hex", "Circles", "PenroseP3" })
            {
                ScalePatternGenerator generator = Generator(pattern);
                // Each pass enables exactly one pattern, the one under test.
                generator.enableSingle = false;
                generator.enableGrid = pattern == "Grid";
                generator.enableHex = pattern == "Hex";
                generator.enableCircles = pattern == "Circles";
                generator.enablePenroseP3 = pattern == "PenroseP3";
                // PenroseP3 turned so that its first corner can't take the thin rhombus (picked first at seed 1) alone
                generator.angle = pattern == "PenroseP3" ? 10f : 0f;
                // The random seed is reset before each preview, so the pattern's random picks
                // repeat from run to run.
                UnityEngine.Random.InitState(1);

                generator.ShowPreview();

                Transform[] scales = generator.generatedPreview.GetComponentsInChildren<PolygonCollider2D>()
                    .Select(collider => collider.transform).ToArray();
                Assert.True(scales.Length > 4, pattern);
                // Every scale centre must lie within the hard outline's half-width of 100.
                Assert.All(scales, scale => Assert.True(Mathf.Abs(scale.localPosition.x) <= 100f, pattern));
            }
        }

        [Fact]
        public void TheScalePreviewStartPrintsTheScalesOfTheEnabledPatternOrTheCodesError()
        {
            EngineHost.Reset();
            var output = new StringWriter();
            Console.SetOut(output);

            ScalePreviewStart.Run(HostOptions.Parse(new[] { "--scale-preview", "Hex" }), output);
            ScalePreviewStart.Run(HostOptions.Parse(new[] { "--scale-preview", "None" }), output);

            // Splitting on "  Scale [" yields one more piece than there are matches, so this
            // counts 32 printed scales, numbered 0 to 31.
            Assert.Equal(32, output.ToString().Split("  Scale [").Length - 1);
            Assert.Contains("Scale [31]: centre (0, -173), collider area 7108", output.ToString());
            // With the "None" pattern, no scale pattern is available, so the run ends on the shape
            // failure error.
            Assert.EndsWith("Error: Generate Shape Failure: No available scale patterns", output.ToString().Trim());
        }

        [Fact]
        public void TileShapesGiveTheirPathOutlinesAndAPaddedCollider()
        {
            Play.Open();
            var polygon = Shape<TileShape_Polygon>();
            polygon.sides = 6;
            polygon.radius = 100f;
            var circle = Shape<TileShape_Circle>();
            circle.radius = 100f;
            var half = Shape<TileShape_Circle>();
            half.radius = 100f;
            half.degrees = 180;
            var line = Shape<TileShape_Line>();
            line.radius = 40f;
            line.length = 300f;
            var path = Shape<TileShape_Path>();
            path.pathPoints = new[] { new Vector3(-100f, -100f), new Vector3(-100f, 100f, 30f),
                new Vector3(100f, 100f), new Vector3(100f, -100f) }.ToList();

            Assert.Equal(6, polygon.GetLocalPath().Count);
            // The path has four points, and the one with z 30 is counted as kBezierPoints points,
            // giving 3 + kBezierPoints.
            Assert.Equal(3 + TileShape_Path.kBezierPoints, path.GetLocalPath().Count);
            // The half circle's outline closes at the origin, the centre of the 180° arc.
            Assert.Equal(Vector2.zero, half.GetLocalPath().Last());
            foreach (TileShape shape in new TileShape[] { polygon, circle, half, line, path })
            {
                float area = VoHelp2D.GetArea(shape.GetPath());
                // For each shape, the inner outline encloses less area than its path and the outer
                // outline encloses more.
                Assert.True(VoHelp2D.GetArea(shape.GetInnerOutline()) < area, shape.GetType().Name);
                Assert.True(VoHelp2D.GetArea(shape.GetOuterOutline()) > area, shape.GetType().Name);
            }

            // The radius 100 circle gets a collider of radius 104, a padding of 4.
            Assert.Equal(104f, ((CircleCollider2D)circle.CreateCollider()).radius);
            Assert.IsType<PolygonCollider2D>(half.CreateCollider());
            Collider2D hexagon = polygon.CreateCollider();
            // The hexagon's collider reaches 105 along x but not 112.
            Assert.True(hexagon.OverlapPoint(new Vector2(105f, 0f)));
            Assert.False(hexagon.OverlapPoint(new Vector2(112f, 0f)));
            Collider2D capsule = line.CreateCollider();
            // The 300-long line of radius 40 gets a capsule that covers y 345 and y -45, but not a
            // point 60 to the side at mid-length.
            Assert.True(capsule.OverlapPoint(new Vector2(0f, 345f)) && capsule.OverlapPoint(new Vector2(0f, -45f)));
            Assert.False(capsule.OverlapPoint(new Vector2(60f, 150f)));
        }

        [Fact]
        public void TheBeastsTilesKnowTheirNeighbours()
        {
            var play = Play.Fight(WeaponType.Sword);
            // Inactive parts are included in the search, so a part is found by name even if it is
            // disabled.
            Tile TileOf(string name) => play.beast.GetComponentsInChildren<BeastPart>(true).First(p => p.name == name)
                .tile;

            var around = play.beast.tileAdjacencyMatrix.GetAdjacentTiles(TileOf("Body Core"));

            // The body core borders six back scales, and every tile returned belongs to this
            // beast.
            Assert.Equal(6, around.Count(tile => tile.name.StartsWith("Back Scale")));
            Assert.All(around, tile => Assert.Same(play.beast, tile.GetComponentInParent<Beast>()));
            Assert.True(play.beast.tileAdjacencyMatrix.AreTilesAdjacent(TileOf("Toe Scale"), TileOf("Leg Core")));
            Assert.False(play.beast.tileAdjacencyMatrix.AreTilesAdjacent(TileOf("Toe Scale"), TileOf("Body Core")));

            bool flashed = false; // a flash with no fade time is over at once
            // With a fade time of 0, the Then callback runs before Flash returns.
            TileOf("Body Core").Flash(Color.white, 0f).Then(() => flashed = true);
            Assert.True(flashed);
        }

        /// <summary>
        /// A null name gives the single-scale case: the object is named "Single" and no hard
        /// outline is added.
        /// </summary>
        private static ScalePatternGenerator Generator(string name)
        {
            var go = new GameObject(name ?? "Single");
            var square = new[] { new Vector2(-200f, -200f), new Vector2(-200f, 200f), new Vector2(200f, 200f),
                new Vector2(200f, -200f) };
            ScalePatternGenerator generator = go.AddComponent<ScalePatternGenerator>();
            generator.softOutline = go.AddComponent<PolygonCollider2D>();
            generator.softOutline.points = square;
            if (name != null)
            {
                generator.hardOutline = new GameObject("Hard").AddComponent<PolygonCollider2D>();
                generator.hardOutline.points = square.Select(point => new Vector2(point.x * 0.5f, point.y)).ToArray();
            }

            // One material from the BeastBreaker/Tile shader serves as both the inner and the
            // outer material.
            generator.innerMaterial = new Material(Shader.Find("BeastBreaker/Tile"));
            generator.outerMaterial = generator.innerMaterial;
            return generator;
        }

        private static T Shape<T>() where T : TileShape
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }
}
