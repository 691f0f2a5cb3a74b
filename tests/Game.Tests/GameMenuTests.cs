// The Game scene's 3D menu: profiles typed, saved, loaded and deleted; the options page and Quit; pause during play.
using System.IO;
using Host;
using SaveManagerPro;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameMenuTests
    {
        [Fact]
        public void ATypedProfileIsSavedThenLoadedByTheNextRunAndDeletedOnlyWithYes()
        {
            string data;
            using (GameRun run = new GameRun())
            {
                data = run.DataDir;
                // Enter takes a name of three letters or more; backspace takes the last letter back
                run.Start("Game", "200 click @ButtonNew_1", "210 type Pe", "215 type \\b", "220 type eter\\n",
                    "250 click @ButtonNew_2", "260 type Al\\n", "270 type \\b\\b\\n", "280 type Anna\\n").Until(300);
                Assert.Equal(new[] { "log: FINALIZOU: Peter", "log: FINALIZOU: Anna" }, run.Lines.FindAll(l => l.StartsWith("log: FINALIZOU")));
                Assert.Contains("Peter", File.ReadAllText(Path.Combine(data, "SaveSlot1.json")));
            }
            using (GameRun run = new GameRun(data))
            {
                run.Start("Game", "200 click @ButtonDelete_1", "230 click @ButtonDelete_No", "260 click @ButtonDelete_2",
                    "290 click @ButtonDelete_Yes", "320 click @LoadGame_1").Until(700);
                Assert.Equal(new[] { "Peter", "" }, new[] { Manager.Load("Profile0_Name", null), Manager.Load("Profile1_Name", null) });
                Assert.Equal("Peter", ((UserData)Kit.Get(CharacterManager.Instance, "characterPlayer"))._profileName);
                Assert.True(run.Saw("StartOrFinish = Mission 1"));
            }
        }

        [Fact]
        public void TheOptionsPageChangesItsSettingsAndQuitEndsTheRun()
        {
            using (GameRun run = new GameRun())
            {
                run.Start("Game", "200 click @1-Button_Next", "240 click @1-Button_Previous", "280 click @Button-3",
                    "350 click @Button-4", "420 click @Btn_APPLY", "500 click @Button_Quit").Until(1000);
                Assert.True(run.Saw("TextResolution = 1600x900") && run.Saw("TextResolution = 1366x768"));
                Assert.True(run.Saw("textFullScreen = Off") && run.Saw("textVolume = Off"));
                Assert.False(Screen.fullScreen);
                Assert.True(Engine.QuitRequested && run.Saw("quit"));
                Assert.InRange(Time.frameCount, 555, 565);
            }
        }

        [Fact]
        public void PauseDuringPlayStopsTimeUntilPressedAgain()
        {
            using (GameRun run = new GameRun())
            {
                run.Start("Game", "200 click @ButtonStart_1", "900 press Pause", "920 axis Left Stick Y = 1", "1000 press Pause").Until(990);
                GameObject pauseMenu = (GameObject)Kit.Get(GameScene.sceneGame, "pauseMenu");
                Vector3 stood = GameScene.player.transform.position;
                Assert.Equal(0f, Time.timeScale);
                Assert.True(pauseMenu.activeSelf && GameScene.sceneGame._gameState == GameState.paused);
                run.Until(1060);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(pauseMenu.activeSelf);
                Assert.True(GameScene.player.transform.position.z > stood.z + 1f);
            }
        }
    }
}
