// Stand-in for Steamworks.NET's SteamUserStats: achievements set in this run are kept, and printed when stored.
using System.Collections.Generic;
using StandIn;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // In the order they were first set; this stand-in knows no other achievements.
        private static readonly List<string> achievements = new List<string>();

        public static SteamAPICall_t RequestUserStats(CSteamID user)
        {
            return new SteamAPICall_t();
        }

        public static bool SetAchievement(string name)
        {
            if (!achievements.Contains(name))
            {
                achievements.Add(name);
            }
            return true;
        }

        /// <summary>The name of the index-th achievement set so far, "" past the last.</summary>
        public static string GetAchievementName(uint index)
        {
            return index < achievements.Count ? achievements[(int)index] : "";
        }

        public static bool StoreStats()
        {
            Engine.Print("[steam] achievements stored: " + string.Join(", ", achievements));
            return true;
        }
    }
}
