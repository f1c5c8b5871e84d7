using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Executes for each projectile, for each step, for each pre-existing AOE
	// that overlaps on the current trajectory. Intended for special step
	// processes.
	public interface IProjectileAoeOverlap
	{
		/// <summary>
		/// Runs per step per overlapping AOE, so handlers may fire many times each move.
		/// </summary>
		Task OnProjectileAoeOverlap (Projectile projectile,
			List<Entity> hitEntities);
	}
}
