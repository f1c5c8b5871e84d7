/*
 * Picks an animator trigger from the avatar's arena area while planning and fires it at setup,
 * along with a turned-around flag.
 */
using System.Threading.Tasks;
using BeastBreaker;
using BeastBreaker.Arenas;
using BeastBreaker.Beasts.ScalePattern;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

namespace BeastBreaker.Beasts.Brains
{
	public class RiggedBoarBrain : BeastBrain
	{
		private bool turnedAround;
		
		public override async Task PlanTurn()
		{
			// The center takes priority and gives "Impale Center". Otherwise the west or east
			// triangle gives "Swipe Side", and anything else gives "Lunge Top". turnedAround is
			// set separately, so an avatar in the east triangle yields "Swipe Side" turned around.
			turnedAround = IsAvatarInArea(ArenaArea.EastTriangle) || IsAvatarInArea(ArenaArea.SouthTriangle);
			if (IsAvatarInArea(ArenaArea.CenterOfArena))
			{
				plan = "Impale Center";
			}

			else if (IsAvatarInArea(ArenaArea.WestTriangle) || IsAvatarInArea(ArenaArea.EastTriangle))
			{
				plan = "Swipe Side";
			}
			else
			{
				plan = "Lunge Top";
			}
		}

		public override async Task SetupTurn()
		{
			// The plan string goes straight to the animator as a trigger name, so every plan value
			// must match a trigger defined there.
			var trigger			= plan;
			beast.animator.SetTrigger(trigger);
			beast.animator.SetBool("Turned Around", turnedAround);
		}
		
		public override async Task ResolveTurn()
		{
			
		}
	}
}
