/*
 * Returns the generator's soft outline as the only shape, with its points copied into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Beasts.ScalePattern
{
	public class ScalePattern_Single : ScalePattern
	{
		public override List<List<Vector2>> GenerateOutlines(ScalePatternGenerator generator)
		{
			var outlines = new List<List<Vector2>>();
			outlines.Add(new List<Vector2>(generator.softOutline.points));

			return outlines;
		}
	}
}
