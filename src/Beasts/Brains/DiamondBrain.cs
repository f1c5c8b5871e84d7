/*
 * Exposes inspector fields for poison spawn positions and a puddle magnitude defaulting to 3.
 * Every phase hook and the custom-event hook are overridden with empty bodies, so no turn event
 * does anything here.
 */
using BeastBreaker;
using BeastBreaker.Beasts.ScalePattern;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

namespace BeastBreaker.Beasts.Brains
{
	public class DiamondBrain : BeastBrain
	{
		public Transform[] poisonSpawnPositions;
		public int poisonPuddleMagnitude = 3;
		
		protected override void OnStartTurn()
		{
					
		}

		protected override void OnEndTurn()
		{
		}
		
		protected override void OnPreSetup()
		{
			
		}

		protected override void OnPostSetup()
		{
		}
		protected override void OnPreResolve()
		{
			
		}
		protected override void OnPostResolve()
		{
		}
		
		protected override void OnCustomEvent(string eventName)
		{
		}
	}

}
