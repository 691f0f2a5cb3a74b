// Stand-in for UnityEngine.Application: the game's streaming-assets folder, network reachability, Quit.
using System.IO;
using StandIn;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, German = 15 }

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
