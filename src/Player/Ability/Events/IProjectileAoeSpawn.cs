using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Executes when an AOE is spawned by an Projectile. For now, this here so
	// that it's possible to alter their attributes in an equipment effect (such
	// as extra durtion when in contact with entities).
	public interface IProjectileAoeSpawn
	{
		/// <summary>
		/// Receives the spawned AOE instance itself, so handlers can alter its attributes directly.
		/// </summary>
		Task OnProjectileAoeSpawn (Projectile projectile,
			AreaOfEffect aoe);
	}
}
