using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Executes immediately after the Projectile has finished it's move.
	public interface IProjectileEndMove
	{
		/// <summary>
		/// Receives the finished MovePath, so handlers can inspect the whole trajectory taken.
		/// </summary>
		Task OnProjectileEndMove (Projectile projectile, MovePath path);
	}
}
