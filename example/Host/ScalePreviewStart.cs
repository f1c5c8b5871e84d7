// The example host (it plays Unity's editor's part for a ScalePatternGenerator): --scale-preview builds a generator
// with a soft and a hard outline, enables the named patterns as the inspector would, clicks its "Show Preview"
// context menu (ShowPreview picks one of the enabled patterns), and prints each generated scale.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeastBreaker.Beasts.ScalePattern;
using UnityEngine;
using Vo;

namespace BeastBreaker.Example.Host
{
    public static class ScalePreviewStart
    {
        public static readonly string[] Patterns = { "Single", "Grid", "Hex", "Circles", "PenroseP3", "None" };

        /// <summary>
        /// The pattern's name as the generator's inspector shows it; "None" enables no pattern.
        /// </summary>
        public static string Pattern(string name)
        {
            return Patterns.FirstOrDefault(pattern => string.Equals(pattern, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"no scale pattern '{name}'; there are {string.Join(", ", Patterns)}");
        }

        public static void Run(HostOptions options, TextWriter output)
        {
            if (options.seed.HasValue)
            {
                UnityEngine.Random.InitState(options.seed.Value);
            }

            // A shield-like soft outline, and a hard outline that cuts off its corners.
            var go = new GameObject("Scale Pattern Generator");
            ScalePatternGenerator generator = go.AddComponent<ScalePatternGenerator>();
            generator.softOutline = go.AddComponent<PolygonCollider2D>();
            generator.softOutline.points = new[] { new Vector2(-250f, -100f), new Vector2(-250f, 200f),
                new Vector2(250f, 200f), new Vector2(250f, -100f), new Vector2(0f, -300f) };
            generator.hardOutline = new GameObject("Hard Outline").AddComponent<PolygonCollider2D>();
            generator.hardOutline.points = new[] { new Vector2(-200f, -250f), new Vector2(-280f, 0f),
                new Vector2(-200f, 250f), new Vector2(200f, 250f), new Vector2(280f, 0f), new Vector2(200f, -250f) };

            List<string> enabled = options.scalePreview;
            generator.enableSingle = enabled.Contains("Single");
            generator.enableGrid = enabled.Contains("Grid");
            generator.enableHex = enabled.Contains("Hex");
            generator.enableCircles = enabled.Contains("Circles");
            generator.enablePenroseP3 = enabled.Contains("PenroseP3");

            output.WriteLine($"> Show Preview ({string.Join(", ", enabled)})");
            generator.ShowPreview();
            if (generator.generatedPreview == null)
            {
                return;
            }

            foreach (Transform scale in generator.generatedPreview.transform)
            {
                Vector2 centre = scale.position;
                float area = VoHelp2D.GetArea(scale.GetComponent<PolygonCollider2D>().points.ToList());
                output.WriteLine($"  {scale.name}: centre ({centre.x:0}, {centre.y:0}), collider area {area:0}");
            }
        }
    }
}
