/*
 * Marks the avatar's entity invulnerable while the effect is active and clears the flag when it
 * stops.
 */
namespace BeastBreaker.Player.StatusEffects
{
    public class InvulnerableStatus : StatusEffect
    {
        protected override void StartListeners()
        {
            avatar.entity.isInvulnerable = true;
        }

        protected override void StopListeners()
        {
            avatar.entity.isInvulnerable = false;
        }
    }
}
