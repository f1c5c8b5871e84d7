using System.Threading.Tasks;

namespace BeastBreaker.Player.Ability.Events
{
	// The ability will control when to fire this.
	public interface IAbilityEnd
	{
		/// <summary>
		/// Returns Task; return a completed task when no asynchronous cleanup is needed.
		/// </summary>
		Task OnAbilityEnd ();
	}
}
