// The Game scene's 3D menu: profiles typed, saved, listed, loaded and deleted; the options page and Quit; the help,
// credits and load pages; pause during play; the UI menu's Continue, New Game and mission buttons.
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameMenuTests
    {
        [Fact]
        public void ATypedProfileIsSavedThenListedAndLoadedByTheNextRunAndDeletedOnlyWithYes()
        {
            string data;
            using (GameRun run = new GameRun())
            {
                data = run.DataDir;
                // Enter takes a name of three letters or more; backspace takes the last letter back
                run.Start("Game", "200 click @ButtonNew_1", "210 type Pe", "215 type \\b", "220 type eter\\n",
                    "250 click @ButtonNew_2", "260 type Al\\n", "270 type \\b\\b\\n", "280 type Anna\\n").Until(300);
                // Exactly two names are completed, in order. "Pe", a backspace and "eter" give
                // Peter. In slot 2, "Al" is refused at Enter, two backspaces empty it, Enter is
                // refused again, and then "Anna" is accepted.
                Assert.Equal(new[] { "log: FINALIZOU: Peter", "log: FINALIZOU: Anna" }, run.Lines.FindAll(l => l.StartsWith("log: FINALIZOU")));
                // Slot 1's file in the data folder holds Peter, and the second run reads it from
                // there.
                Assert.Contains("Peter", File.ReadAllText(Path.Combine(data, "SaveSlot1.json")));
            }
            using (GameRun run = new GameRun(data))
            {
                // Slot 1 is deleted but answered No, slot 2 is deleted and answered Yes, and then
                // slot 1 is loaded. The run stops at 310 to check the list before the load.
                run.Start("Game", "200 click @ButtonDelete_1", "230 click @ButtonDelete_No", "260 click @ButtonDelete_2",
                    "290 click @ButtonDelete_Yes", "320 click @Button_LoadGame", "330 click @LoadGame_1").Until(310);
                // The list shows the profiles of the first run; the deleted one's slot offers New again
                Assert.True(run.Saw("ButtonStart_1/ProfileName = Peter") && run.Saw("ButtonStart_2/ProfileName = Anna"));
                // Slot 1 keeps its start button. Slot 2 loses its start button and offers New
                // again.
                Assert.True(GameObject.Find("ButtonStart_1") != null && GameObject.Find("ButtonStart_2") == null && GameObject.Find("ButtonNew_2") != null);
                run.Until(700);
                // After the load, the player's profile is Peter and Mission 1 begins.
                Assert.Equal("Peter", ((UserData)Kit.Get(CharacterManager.Instance, "characterPlayer"))._profileName);
                Assert.True(run.Saw("StartOrFinish = Mission 1"));
            }
        }

        [Fact]
        public void TheOptionsPageChangesItsSettingsAndQuitEndsTheRun()
        {
            using (GameRun run = new GameRun())
            {
                // Options opens at 190. Resolution steps next and then previous, Button-3 and
                // Button-4 toggle fullscreen and volume, Btn_APPLY applies, and Quit is clicked at
                // 500.
                run.Start("Game", "190 click @Button_Options", "200 click @1-Button_Next", "240 click @1-Button_Previous", "280 click @Button-3",
                    "350 click @Button-4", "420 click @Btn_APPLY", "500 click @Button_Quit").Until(1000);
                // Next shows 1600x900, and Previous returns to 1366x768.
                Assert.True(run.Saw("TextResolution = 1600x900") && run.Saw("TextResolution = 1366x768"));
                Assert.True(run.Saw("textFullScreen = Off") && run.Saw("textVolume = Off"));
                Assert.False(Screen.fullScreen);
                Assert.True(Engine.QuitRequested && run.Saw("quit"));
                // Until stops once QuitRequested is set, so the frame count shows the quit taking
                // effect 55 to 65 frames after the click at 500, well before 1000.
                Assert.InRange(Time.frameCount, 555, 565);
            }
        }

        [Fact]
        public void TheUiMenuShowsContinueOnlyWithASaveAndItsButtonsStartTheirMissions()
        {
            using (GameRun run = new GameRun())
            {
                run.Start("Game").Until(5);
                // A fresh data folder has no save, so Continue is missing and New Game takes the
                // selection.
                Assert.True(GameObject.Find("Button_Continue") == null && run.Saw("selected = Button_NewGame"));
            }
            string data;
            using (GameRun run = new GameRun())
            {
                data = run.DataDir;
                // ClearedLevel 2 is written to this run's data folder before the scene starts.
                SaveManagerPro.Manager.Save("ClearedLevel", 2);
                SaveManagerPro.Manager.WriteToDisc();
                run.Start("Game", "200 button Button_Continue").Until(600);
                // Continue gets the selection and starts Mission 3. Two of the four mission
                // buttons are active.
                Assert.True(run.Saw("selected = Button_Continue") && run.Saw("StartOrFinish = Mission 3"));
                Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(GameScene.sceneGame.MissionButtons, b => b.activeSelf));
            }
            using (GameRun run = new GameRun(data))
            {
                // New Game starts again from mission 1
                run.Start("Game", "200 button Button_NewGame").Until(600);
                Assert.True(run.Saw("StartOrFinish = Mission 1"));
                // After New Game, ClearedLevel reads 0, the default.
                Assert.Equal(0, (int)SaveManagerPro.Manager.Load("ClearedLevel", 0));
            }
        }

        [Fact]
        public void The3dOptionsPageChoicesAreTheOnesUsedAtTheNextStartAndTheMenuStaysInViewAt4To3()
        {
            string data;
            using (GameRun run = new GameRun())
            {
                data = run.DataDir;
                // The stored quality is High: two clicks go round to Low; three steps down from 1366x768 are 1024x768
                run.Start("Game", "190 click @Button_Options", "210 click @Button-2", "280 click @Button-2", "350 click @1-Button_Previous",
                    "380 click @1-Button_Previous", "410 click @1-Button_Previous", "440 click @Btn_APPLY").Until(460);
                // The options page shows the stepped values before Apply.
                Assert.True(run.Saw("textGraphics = Low") && run.Saw("TextResolution = 1024x768"));
            }
            using (GameRun run = new GameRun(data))
            {
                // The run first stops at frame 30, before the options clicks.
                run.Start("Game", "190 click @Button_Options", "260 click @Button_Profile", "330 click @ButtonNew_1").Until(30);
                // By frame 30 the boot has applied the stored 1024x768 at quality 0.
                Assert.Equal(new[] { 1024, 768, 0 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
                run.Until(340);
                // The options page reads Low back, and new slot 1 prompts for a name.
                Assert.True(run.Saw("textGraphics = Low") && run.Saw("ProfileNewName_1 = Type your name"));
            }
        }

        [Fact]
        public void HelpCreditsAndLoadPagesPageForwardAndBackInTheMenuLanguage()
        {
            using (GameRun run = new GameRun(null, "STEAM_UI_LANGUAGE=german"))
            {
                // Help steps next three times and back once. Credits step next, then back at 300.
                // Load steps next at 320 and back at 330. The pages are checked at frames 290, 325
                // and 340.
                run.Start("Game", "200 click @Button_Help", "210 click @HelpButton_Next", "220 click @HelpButton_Next",
                    "230 click @HelpButton_Next", "240 click @HelpButton_Previous", "250 click @Button_Credits", "260 click @CreditsButton_Next",
                    "300 click @CreditsButton_Previous", "310 click @Button_LoadGame", "320 click @LoadButton_Next", "330 click @LoadButton_Previous").Until(290);
                SceneGame game = GameScene.sceneGame;
                // Gives the index of the first page in the named private array that is active in
                // the hierarchy, or -1 if none is.
                int Shown(string pages) { return System.Array.FindIndex((GameObject[])Kit.Get(game, pages), p => p.activeInHierarchy); }
                // Help stops at its last page; the German pages are the ones shown
                Assert.Equal(new[] { 1, 1, -1 }, new[] { Shown("_helpPages_de"), Shown("_creditPages_de"), Shown("_creditPages_en") });
                run.Until(325);
                // Credits are back at page 0 after the click at 300, and the load pages are at
                // page 1 after 320.
                Assert.Equal(new[] { 0, 1 }, new[] { Shown("_creditPages_de"), Shown("_loadGamePages") });
                run.Until(340);
                // The click at 330 brings the load pages back to page 0.
                Assert.Equal(0, Shown("_loadGamePages"));
            }
        }

        [Fact]
        public void PauseDuringPlayStopsTimeUntilPressedAgain()
        {
            using (GameRun run = new GameRun())
            {
                // A three-letter profile is made and started, and pause is pressed at 900. The
                // stick is pushed forward at 920 while the game is paused.
                run.Start("Game", "190 click @ButtonNew_1", "195 type Ann\\n", "200 click @ButtonStart_1", "900 press Pause", "920 axis Left Stick Y = 1", "1000 press Pause").Until(990);
                GameObject pauseMenu = (GameObject)Kit.Get(GameScene.sceneGame, "pauseMenu");
                // The position is taken at 990, while the game is still paused.
                Vector3 stood = GameScene.player.transform.position;
                Assert.Equal(0f, Time.timeScale);
                Assert.True(pauseMenu.activeSelf && GameScene.sceneGame._gameState == GameState.paused);
                run.Until(1060);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(pauseMenu.activeSelf);
                // The second pause press at 1000 restarts time. The stick, held since 920, then
                // carries the player more than 1 forward.
                Assert.True(GameScene.player.transform.position.z > stood.z + 1f);
            }
        }
    }
}
