// Stand-in for Rewired's ReInput (Rewired input package, not available here): the players whose actions the host
// presses (see Player.PressButton).
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            internal PlayerHelper()
            {
            }

            // The player with this id (made on first request).
            public Player GetPlayer(int playerId)
            {
                if (!byId.TryGetValue(playerId, out Player player))
                {
                    player = new Player();
                    byId.Add(playerId, player);
                }
                return player;
            }
        }
    }
}
