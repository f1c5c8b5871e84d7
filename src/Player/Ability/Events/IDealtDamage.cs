/*
 * Declares an awaitable hook that receives a projectile and its impact record.
 */
using BeastBreaker.Records;
using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	public interface IDealtDamage
	{
		Task OnDealtDamage (Projectile projectile, ImpactRecord impact);
	}
}
