// The game's scenes, in build order: each is built in code when it loads (blank placeholders for art).
using StandIn;

namespace Host
{
    public static partial class Scenes
    {
        public const string First = "Serial";
        static readonly string[] names = { "Serial", "Boot", "Intro", "Game" };

        public static bool IsScene(string name) { return System.Array.IndexOf(names, name) >= 0; }

        public static void RegisterAll()
        {
            Engine.RegisterScene("Serial", "Assets/Project/Scenes/0-Serial/Serial.unity", BuildSerial);
            Engine.RegisterScene("Boot", "Assets/Project/Scenes/1-Boot/Boot.unity", BuildBoot);
            Engine.RegisterScene("Intro", "Assets/Project/Scenes/1-Intro/Intro.unity", BuildIntro);
            Engine.RegisterScene("Game", "Assets/Project/Scenes/2-Game/Scene/Game.unity", BuildGame);
        }
    }
}
