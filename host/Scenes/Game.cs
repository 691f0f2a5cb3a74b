// Scene "Game": the 3D main menu, the player, cameras, HUD and the missions; people and vehicles are added by
// GamePeople and GameVehicles.
using UnityEngine;

namespace Host
{
    /// <summary>The Game scene's objects that its parts wire to one another.</summary>
    public static class GameScene
    {
        public static SceneGame sceneGame;
        public static PlayerController player;
        /// <summary>SceneGame.missionsObjs: slot n holds the prefab of mission n+1.</summary>
        public static GameObject[] missions = new GameObject[20];
    }

    public static partial class Scenes
    {
        static void BuildGame()
        {
            Managers();
            GameWorld();
            GamePeople();
            GameVehicles();
        }

        static void GameWorld() { }
        static partial void GamePeople();
        static partial void GameVehicles();
    }
}
