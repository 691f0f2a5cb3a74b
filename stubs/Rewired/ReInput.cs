// Stand-in for Rewired's ReInput: the players, one Player object per id, fed by the start program.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        /// <summary>Stand-in only: releases every button, zeroes every axis and reads the joystick setting again.</summary>
        public static void Reset()
        {
            players.Reset();
        }

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> playersById = new Dictionary<int, Player>();

            internal PlayerHelper()
            {
            }

            public Player GetPlayer(int playerId)
            {
                if (!playersById.TryGetValue(playerId, out Player player))
                {
                    player = new Player();
                    playersById[playerId] = player;
                }
                return player;
            }

            internal void Reset()
            {
                foreach (Player player in playersById.Values)
                {
                    player.Reset();
                }
            }
        }
    }
}
