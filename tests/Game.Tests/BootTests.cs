// Boot and Intro, the options screen, the language and the trophies, through the scenes the start program builds.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using I2.Loc;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test builds a fresh GameRun, so the game's statics and the engine start as in a new
    /// process. A data folder is shared only when one run's DataDir is handed to the next. Runs are
    /// not parallel because Engine is static.
    /// </summary>
    public class BootTests
    {
        /// <summary>
        /// Gives the frame of the first printed line that contains part, or -1 if no line does.
        /// Lines and frames are filled side by side by one handler, so the same index in both lists
        /// refers to the same print.
        /// </summary>
        static int FrameOf(List<string> lines, List<int> frames, string part)
        {
            int i = lines.FindIndex(l => l.Contains(part));
            return i < 0 ? -1 : frames[i];
        }

        [Fact]
        public void FirstBootWritesAndAppliesTheDefaultsLoadsTheBundlesAndGoesThroughIntroToGame()
        {
            using (GameRun run = new GameRun())
            {
                List<string> lines = new List<string>();
                List<int> frames = new List<int>();
                // Stamps each printed line with Time.frameCount at the moment it is printed. This
                // frame list is kept alongside GameRun's own Lines.
                Engine.Printed += l => { lines.Add(l); frames.Add(Time.frameCount); };
                // By frame 70 the boot steps are done: the first-play flag, the seven settings
                // keys, the applied defaults and the shared bundle can all be checked.
                run.Start("Boot").Until(70);
                string[] keys = { "language", "resolutionWidth", "resolutionHeigth", "camFX", "graphics", "music", "fullScreen" };
                Assert.Equal("1", PlayerPrefs.GetString("firstPlaying"));
                Assert.All(keys, k => Assert.True(PlayerPrefs.HasKey(k)));
                // The defaults are 1366x768 at quality level 2. They are compared as one array so
                // that a mismatch shows all three values.
                Assert.Equal(new[] { 1366, 768, 2 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
                Assert.True(Screen.fullScreen);
                Assert.True(AssetBundleLoader.commenBundle != null);
                run.Until(300);
                // Invoke and WaitForSeconds: due on the frame where 2 s of game time have passed, not before.
                int intro = FrameOf(lines, frames, "scene: Intro") + 1;
                // The Intro load is printed at frame 121.
                Assert.Equal(121, FrameOf(lines, frames, "SceneLoad scene Intro"));
                // The Game load comes exactly 120 frames after the frame that follows the first
                // Intro scene line: 2 s at 60 frames a second.
                Assert.Equal(intro + 120, FrameOf(lines, frames, "SceneLoad scene Game"));
                // The 100% line must exist (index 0 or more) and come no later than the line that
                // is exactly "scene: Game". IndexOf needs an exact match, unlike the Contains
                // checks.
                Assert.InRange(lines.FindIndex(l => l.Contains("LoadingScreen/Percent = 100%")), 0, lines.IndexOf("scene: Game"));
            }
        }

        [Fact]
        public void OptionsChosenInTheMenuAreShownKeptAndUsedByTheNextStart()
        {
            string data;
            using (GameRun run = new GameRun())
            {
                data = run.DataDir;
                // The presses at frames 80 to 85 open the options menu, step resolution,
                // fullscreen, quality and antialiasing once each, and then apply.
                run.Start("Game", "80 button Button_OptionsMenu", "81 button Button_Resolution", "82 button Button_Fullscreen",
                    "83 button Button_Quality", "84 button Button_Antialiasing", "85 button Button_Apply").Until(90);
                // One step from the defaults gives 1600x900 60Hz, fullscreen Off, quality Low and
                // SMAA.
                Assert.True(run.Saw("OptionsMenu/ResolutionText = 1600x900 60Hz") && run.Saw("OptionsMenu/FullscreenText = Off"));
                Assert.True(run.Saw("OptionsMenu/QualityLevelText = Low") && run.Saw("OptionsMenu/AntialiasingLevelText = SMAA"));
                Assert.Equal(PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing, Object.FindObjectOfType<PostProcessLayer>().antialiasingMode);
                // Low is stored as graphics 0, and Apply writes Settings.json into this run's data
                // folder.
                Assert.Equal(0, PlayerPrefs.GetInt("graphics"));
                Assert.True(File.Exists(Path.Combine(data, "Settings.json")));
            }
            // The second run reuses the first run's data folder, so Boot reads the saved settings
            // instead of writing first-play defaults.
            using (GameRun run = new GameRun(data))
            {
                run.Start("Boot").Until(70);
                Assert.Equal(new[] { 1600, 900, 0 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
                Assert.False(Screen.fullScreen);
            }
        }

        [Fact]
        public void TheWorldBundleComesFromTheSceneNamesFirstTwoLetters()
        {
            // worldBundle is private and static, so it is read by reflection, with GetValue(null)
            // because it has no instance.
            FieldInfo world = typeof(AssetBundleLoader).GetField("worldBundle", BindingFlags.NonPublic | BindingFlags.Static);
            using (GameRun run = new GameRun())
            {
                run.Start("Boot").Until(10);
                // Intro is loaded by hand after 10 frames of Boot. By frame 30 two scene lines
                // exist, one for Boot and one for Intro.
                AssetBundleLoader.LoadScene("Intro");
                run.Until(30);
                AssetBundle intro = (AssetBundle)world.GetValue(null);
                Assert.Equal("commen_w1", intro.name);
                Assert.Equal(2, run.Count("scene: "));
                // Loading Boot swaps the world bundle to "commen_bo". The Intro bundle held in the
                // local then compares equal to null, and the last scene line is Boot's.
                AssetBundleLoader.LoadScene("Boot");
                run.Until(50);
                Assert.Equal("commen_bo", ((AssetBundle)world.GetValue(null)).name);
                Assert.True(intro == null);
                Assert.Equal("scene: Boot", run.Last("scene: "));
            }
        }

        [Fact]
        public void SteamLanguageGermanGivesGermanTextsEverywhere()
        {
            // The Steam language arrives as an engine setting. The options menu is opened at frame
            // 300 so that its texts can be checked one frame later.
            using (GameRun run = new GameRun(null, "STEAM_UI_LANGUAGE=german"))
            {
                run.Start("Boot", "300 button Button_OptionsMenu").Until(301);
                Assert.True(run.Saw("LanguageID: 1 Language: german"));
                Assert.Equal("German", LocalizationManager.CurrentLanguage);
                // Entry 7 of the texts list reads "Ein" here. The same entry reads "On" in the
                // English fallback test.
                Assert.Equal("Ein", TextsManager.Instance._textsList[7]);
                Assert.True(run.Saw("LoadingScreen/Message = Lädt..."));
                Assert.True(run.Saw("OptionsMenu/FullscreenText = An") && run.Saw("OptionsMenu/QualityLevelText = Sehr hoch"));
            }
        }

        [Fact]
        public void AnUnknownSteamLanguageFallsBackToEnglish()
        {
            // An unlisted Steam language gives language ID 0 and English texts.
            using (GameRun run = new GameRun(null, "STEAM_UI_LANGUAGE=schinese"))
            {
                run.Start("Boot").Until(5);
                Assert.True(run.Saw("LanguageID: 0 Language: english"));
                Assert.Equal("English", LocalizationManager.CurrentLanguage);
                Assert.Equal("On", TextsManager.Instance._textsList[7]);
            }
        }

        [Fact]
        public void TrophyManagerStartsSteamAndUnlocksATrophyOnce()
        {
            using (GameRun run = new GameRun())
            {
                // Three frames are enough for Steam to be initialized and for trophy registration
                // to finish.
                run.Start("Boot").Until(3);
                Assert.True(SteamManager.Initialized && TrophyManager.TrophyManager.RegisterDone);
                Assert.NotNull(GameObject.Find("SteamManager"));
                TrophyManager.TrophyManager.UnlockTrophy(2);
                // The second unlock of trophy 2 stores nothing more, so exactly one store line is
                // printed.
                TrophyManager.TrophyManager.UnlockTrophy(2);
                Assert.Equal(1, run.Count("[steam] achievements stored: "));
            }
        }
    }
}
