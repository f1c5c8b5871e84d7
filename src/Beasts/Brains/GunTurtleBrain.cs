/*
 * Exposes a bullet speed, defaulting to 5, and a single bullet spawn transform. Every phase hook
 * and the custom-event hook are overridden empty.
 */
using UnityEngine;

namespace BeastBreaker.Beasts.Brains
{
	public class GunTurtleBrain : BeastBrain
	{
		public int					bulletSpeed = 5;
		public Transform			singleBulletSpawn;
		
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
