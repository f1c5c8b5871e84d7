/*
 * Always plans "Back Kick" and, during setup, fires that animation's trigger; resolving does
 * nothing.
 */
using System.Threading.Tasks;
using BeastBreaker;

namespace BeastBreaker.Beasts.Brains
{
	public class RiggedFrogBrain : BeastBrain
	{
		public override async Task PlanTurn()
		{
			plan = "Back Kick";
		}

		public override async Task SetupTurn()
		{
			if (plan == "Back Kick")
			{
				beast.animator.SetTrigger("Play Back Kick Animation");
			}
		}

		public override async Task ResolveTurn()
		{
			
		}
	}
}
