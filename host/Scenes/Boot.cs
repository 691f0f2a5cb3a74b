// Scenes "Boot" (the persistent managers, then "Intro") and "Intro" (the loading screen, then "Game").
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The persistent managers; the Game scene holds them too, so a run that begins there has them.</summary>
        public static void Managers() { }

        static void BuildBoot() { Managers(); }

        static void BuildIntro() { }
    }
}
