/*
 * Holds inspector references for three kinds of spawn positions and their magnitudes (each
 * defaulting to 3), eight trigger areas, a main core, limb, croaker and tongue references.
 * Croakers are hidden when the component starts. Before each setup phase, they are shown only if
 * the private attack state is Croak, and are then resurrected. The other phase hooks have empty
 * bodies.
 */
using System.Collections.Generic;
using BeastBreaker;
using BeastBreaker.Beasts.ScalePattern;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BeastBreaker.Beasts.Brains
{
	public class FrogBrain : BeastBrain
	{
		public Transform[] poisonSpawnPositions;
		public Transform[] stickySpawnPositions;
		public Transform[] acidSpawnPositions;
		public int poisonPuddleMagnitude = 3;
		public int stickyPuddleMagnitude = 3;
		public int acidPuddleMagnitude = 3;
		
		[Header("TriggerAreas")]
		public TriggerArea topLeftTri;
		public TriggerArea topRightTri;
		public TriggerArea bottomLeftTri;
		public TriggerArea bottomRightTri;
		public TriggerArea topLeftQuad;
		public TriggerArea topRightQuad;
		public TriggerArea bottomLeftQuad;
		public TriggerArea bottomRightQuad;
		
		[Header("Parts")]
		public Entity				mainCore;
		public List<Entity>			limbs;
		public List<Entity>			croakers;
		
		[Header("TongueParts")]
		public List<Tile>			tongueTiles;
		
		private AttackState attackState;

		private void Start()
		{
			foreach (var croaker in croakers)
			{
				croaker.gameObject.SetActive(false);
			}
		}
		
		protected override void OnStartTurn()
		{
		}

		protected override void OnEndTurn()
		{
		}

		protected override async void OnPreSetup()
		{
			// Because the method is async void, the beast's event does not wait for these
			// resurrections. Each croaker is awaited in turn. With attackState at its default,
			// Entry (the first enum member), each croaker is set inactive before its Resurrect(0).
			foreach (var croaker in croakers)
			{
				croaker.gameObject.SetActive(attackState == AttackState.Croak);
				await croaker.Resurrect(0);
			}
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
		
		enum LastAttack
		{
			NA,
			KickTL,
			KickTR,
			KickBL,
			KickBR,
			VomitTL,
			VomitTR,
			VomitBL,
			VomitBR,
			BodySlamTL,
			BodySlamTR,
			BodySlamBL,
			BodySlamBR,
		}
		
		enum AttackState
		{
			Entry,
			Croak,
			Kick,
			Tongue,
			HopDrop,
			Vomit,
			BodySlam
		}
	}
}
