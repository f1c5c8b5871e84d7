/*
 * A concrete BeastBrain that adds nothing, so every base hook and turn step keeps its default
 * no-op.
 */
using BeastBreaker;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Brains
{
	public class MiniBeastBrain : BeastBrain
	{
		
	}
}
