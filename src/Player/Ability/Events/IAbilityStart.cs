using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// Do things when the ability is started. This event is called on
	// ability effects. So really, it's mostly just used on projectile
	// things (things applied mainly to projectile-based ability).
	public interface IAbilityStart
	{
		/// <summary>
		/// Returns Task; return a completed task when no asynchronous setup is needed.
		/// </summary>
		Task OnAbilityStart ();
	}
}
