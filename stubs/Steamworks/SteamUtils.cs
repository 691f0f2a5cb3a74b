// Stand-in for Steamworks.NET's SteamUtils: the Steam client's UI language, from the STEAM_UI_LANGUAGE setting.
using StandIn;

namespace Steamworks
{
    public static class SteamUtils
    {
        /// <summary>Steam's lower-case language name, e.g. "english" or "german".</summary>
        public static string GetSteamUILanguage()
        {
            return Engine.Setting("STEAM_UI_LANGUAGE", "english");
        }
    }
}
