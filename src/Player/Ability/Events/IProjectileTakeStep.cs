using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Executes immediately after the Projectile takes every iteration of a
	// step during it's move. This occurs immediately after the projectile has
	// moved to a tile, but before (if any) area of effect is caused by the
	// Projectile.
	public interface IProjectileTakeStep
	{
		/// <summary>
		/// stepCount identifies the step just taken; handlers run once per step, so keep them
		/// light.
		/// </summary>
		Task OnProjectileTakeStep (Projectile projectile, int stepCount,
			MovePath path);
	}
}
