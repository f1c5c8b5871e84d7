using BeastBreaker.Records;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Executes when a projectile effect sees an impact.
	public interface IProjectileImpact
	{
		/// <summary>
		/// Gets both the impact and the path the projectile was following when it hit.
		/// </summary>
		Task OnProjectileImpact (Projectile projectile, ImpactRecord impact,
			MovePath path);
	}
}
