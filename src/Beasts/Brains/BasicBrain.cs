/*
 * Declares a BeastBrain subclass whose only state is an inspector-editable list of Turn entries,
 * and Turn has no members.
 */
using System;
using System.Collections.Generic;
using BeastBreaker;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

namespace BeastBreaker.Beasts.Brains
{
	public class BasicBrain : BeastBrain
	{
		[Serializable]
		public class Turn
		{
			
		}
		public List<Turn> turnOrder;

	}
}
