/*
 * Exposes inspector fields for a list of tiles, front and behind trigger areas, a torso core, an
 * arm bone, and two spawn settings (spawnTestMagnitude defaults to 3). Every turn-phase hook it
 * overrides has an empty body. The custom-event hook keeps the base no-op. As a result, the
 * beast's events reach this brain through the base subscriptions but produce no behavior here.
 */
using System.Collections.Generic;
using BeastBreaker;
using BeastBreaker.Arenas;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts.Brains
{
	public class BeetleBrain : BeastBrain
	{
		public List<Tile>			possibleTriggerTiles;
		
		[Header("Areas")]
		public TriggerArea			frontArea;
		public TriggerArea			behindArea;
		
		[Header("Specific Parts")]
		public Parts.BeastCore		torsoCore;
		public BeastBone			armBone;
		
		[Header("Minibeast")]
		public bool					doSpawnBeast;
		public Transform			spawnAt;
		
		[Header("SpawnTest")]
		public bool				doSpawnTest;
		public int				spawnTestMagnitude		= 3;
		
		// Start ===========================================================================================================
		protected override void OnStartTurn()
		{
		}
		
		// End =============================================================================================================
		protected override void OnEndTurn()
		{
		}
		
		// Plan ============================================================================================================
		protected override void OnPreSetup()
		{
		}

		// Setup ===========================================================================================================
		protected override void OnPostSetup()
		{
		}
		
		// Resolve =========================================================================================================
		protected override void OnPreResolve()
		{
		}

		protected override void OnPostResolve()
		{
		}
	}
}
