// Stand-in for UnityEngine.Application: the game's streaming-assets folder, network reachability, Quit.
using System.IO;
using StandIn;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(Engine.BaseDirectory, "StreamingAssets"); } }
        /// <summary>Setting NETWORK_REACHABLE=0 makes the machine look offline.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Engine.Setting("NETWORK_REACHABLE", "1") == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
    }
}
