// Missions: mission 1 from a profile's start to the next mission, a failure, the emblem thresholds, the next mission
// to play, the use-item range of the look lock, and the random missions of the vehicle chooser.
using System.Collections.Generic;
using Host;
using SaveManagerPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the Game scene with scripted, frame-stamped input and checks mission 1 and the choice
    /// of the next mission by reading the run's log lines, the live mission and profile singletons,
    /// and the saved cleared count. Most tests reach a started mission through StartMission1, which
    /// hands back the live step list so a test can rewrite a step's action before the profile is
    /// even started. The order of what appeared on screen is proved by the positions of log lines,
    /// and progress by MissionBehavior's current step and the ClearedLevel value read back through
    /// Cleared. The remaining tests set profile state or step fields directly and check the result
    /// a few frames later.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// Each input line is the frame it acts on, a verb and its argument; these three make a new
        /// profile and start it from the menu, and every mission-1 test begins with them.
        /// </summary>
        const string NewProfile = "190 click @ButtonNew_1", NameTyped = "195 type Ann\\n", StartProfile = "200 click @ButtonStart_1";

        /// <summary>The Game scene started with a new profile, and mission 1's steps once the scene is built: a test may
        /// change them before the mission starts.</summary>
        static List<MissionStep> StartMission1(GameRun run)
        {
            // Running only to frame 2 leaves the profile clicks at frames 190 to 200 still ahead,
            // so edits to the returned steps are in place before the mission starts.
            run.Start("Game", NewProfile, NameTyped, StartProfile).Until(2);
            // The first entry of GameScene.missions is mission 1; the list is returned by
            // reference, so assigning to its steps reaches the running mission.
            return GameScene.missions[0].GetComponent<MissionBehavior>().missionSteps;
        }

        /// <summary>
        /// Reads the saved cleared count with 0 as the default, so a profile that has finished
        /// nothing reads 0.
        /// </summary>
        static int Cleared { get { return (int)Manager.Load("ClearedLevel", 0); } }

        [Fact]
        public void Mission1GoesFromItsStartMessageThroughItsStepsToTheFinalWindowAndThenMission2()
        {
            using (GameRun run = new GameRun())
            {
                // The script walks forward from 900 to 1250, holds Button0, scrolls three times to
                // change the item, presses Button0 at 1500 and walks again from 1850 to 2250.
                run.Start("Game", NewProfile, NameTyped, StartProfile, "900 axis Left Stick Y = 1", "1250 axis Left Stick Y = 0", "1350 hold Button0",
                    "1380 release Button0", "1450 mouseaxis Mouse ScrollWheel = 1", "1460 mouseaxis Mouse ScrollWheel = 1",
                    "1470 mouseaxis Mouse ScrollWheel = 1", "1500 press Button0", "1850 axis Left Stick Y = 1", "2250 axis Left Stick Y = 0");
                run.Until(1500);
                // Hands free is the wrong item; the step waits for the search tool
                Assert.Equal(1, MissionBehavior.Instance._currentStep);
                // By frame 3100 the mission has finished and mission 2 has been announced.
                run.Until(3100);
                string[] shown = { "StartOrFinish = Mission 1", "MissionText = A hiker is missing", "MissionText = Put on your gear",
                    "PopUpText = That is the wrong item", "MissionText = The search tool found the hiker",
                    "BottomText = " + TextsManager.Instance._textsList[38], "TopText = Mission complete", "StartOrFinish = Mission 2" };
                // Each expected text is mapped to the index of the first log line containing it;
                // -1 means it never appeared.
                int[] at = System.Array.ConvertAll(shown, s => run.Lines.FindIndex(l => l.Contains(s)));
                Assert.DoesNotContain(-1, at);
                // Strictly rising indices prove the order; since only the first match counts, a
                // text that also appeared earlier would pull its index back.
                for (int i = 1; i < at.Length; i++) Assert.True(at[i - 1] < at[i], shown[i]);
                // Finishing mission 1 saves a cleared count of 1.
                Assert.Equal(1, Cleared);
            }
        }

        [Fact]
        public void AFailedMissionEndsWithoutTheFinalWindowUncompletedAndStartsAgain()
        {
            using (GameRun run = new GameRun())
            {
                // The first step is rewritten to fail, so the mission ends on its opening step
                // with no input played.
                StartMission1(run)[0]._actionNeeded = _MissionActions.FINISH_FAILURE;
                run.Until(1700);
                // Two start messages for mission 1 show that a failure replays the same mission
                // instead of moving on.
                Assert.Equal(2, run.Count("StartOrFinish = Mission 1"));
                // No top text means the final window never opened.
                Assert.False(run.Saw("TopText"));
                Assert.Equal(0, Cleared);
            }
        }

        [Fact]
        public void TheEmblemAndItsTextFollowTheMissionTimeAgainstTheMissionsTwoThresholds()
        {
            using (GameRun run = new GameRun())
            {
                // A first step that finishes with success opens the final window with no input.
                StartMission1(run)[0]._actionNeeded = _MissionActions.FINISH_SUCCESS;
                run.Until(900);
                GameObject[] emblems = (GameObject[])Kit.Get(FinalWindow.instance, "emblems");
                TextMeshProUGUI bottom = (TextMeshProUGUI)Kit.Get(FinalWindow.instance, "bottomText");
                // Mission 1's thresholds: 300 s and 600 s
                foreach ((float time, int emblem) in new[] { (300f, 0), (300.5f, 1), (600f, 1), (600.5f, 2) })
                {
                    // Each case sets the timer and runs one frame so the window refreshes: a time
                    // exactly at a threshold keeps the better emblem, half a second over drops to
                    // the next one.
                    MissionBehavior.Instance._missionTimer = time;
                    run.Frames(1);
                    // Exactly one emblem is active, the one whose index is the expected grade.
                    Assert.Equal(new[] { emblem == 0, emblem == 1, emblem == 2 }, System.Array.ConvertAll(emblems, e => e.activeSelf));
                    // The bottom text counts down from entry 38: emblem 0 shows 38, emblem 1 shows
                    // 37, emblem 2 shows 36.
                    Assert.Equal(TextsManager.Instance._textsList[38 - emblem], bottom.text);
                }
            }
        }

        [Fact]
        public void TheNextMissionFollowsTheHighestCompletedUnlessOneIsChosenAndTwentyMeansAllDone()
        {
            using (GameRun run = new GameRun())
            {
                run.Start("Game").Until(5);
                CharacterManager profile = CharacterManager.Instance;
                // With nothing completed the next mission is 1.
                Assert.Equal(1, profile._Mission_GetNextAvailableMission());
                profile._Mission_SetCompleted(2);
                profile._Mission_SetCompleted(1);
                // The next mission is one above the highest completed: 2 + 1 = 3, whatever order
                // the two were marked in.
                Assert.Equal(3, profile._Mission_GetNextAvailableMission());
                // A mission chosen in the missions menu comes next, once; the choice is dropped two seconds later
                SceneGame.MissionOverwrite = 5;
                Assert.Equal(5, profile._Mission_GetNextAvailableMission());
                // By frame 130 the override has been dropped and the answer falls back to 3.
                run.Until(130);
                Assert.Equal(3, profile._Mission_GetNextAvailableMission());
                Assert.False(profile._Mission_IsAllCompleted);
                profile._Mission_SetCompleted(20);
                // Marking mission 20 alone makes the all-completed flag true, although missions 3
                // to 19 are not completed.
                Assert.True(profile._Mission_IsAllCompleted);
            }
        }

        [Fact]
        public void OnlyUseItemStepsLockTheLookOnTheirTarget()
        {
            using (GameRun run = new GameRun())
            {
                // The look lock added to the first step targets the injured NPC; each action below
                // is tried with this same lock.
                StartMission1(run)[0]._lockPlayerLook.Add(new MissionStepLockPlayerLook { _targetLook = _TeamMateID.injuredNpc });
                run.Until(900);
                _MissionActions[] actions = { _MissionActions.useItem0, _MissionActions.dogSearchNpc, _MissionActions.useItem12, _MissionActions.waitForDogSearch };
                foreach (_MissionActions action in actions)
                {
                    MissionBehavior.Instance.missionSteps[0]._actionNeeded = action;
                    // Rewriting the action and sending _BeginMissionStep restarts the step, so the
                    // camera decides the lock again for each action.
                    MissionBehavior.Instance.SendMessage("_BeginMissionStep");
                    run.Frames(20);
                    // Only useItem0 and useItem12, the two ends of the use-item range tried here,
                    // fix the camera on the target; the two dog actions leave it free.
                    Assert.Equal(action == _MissionActions.useItem0 || action == _MissionActions.useItem12, CameraManager.Instance._fixedTargetOn);
                }
            }
        }

        [Fact]
        public void AfterTheLastShippedMissionTheChosenVehicleStartsARandomMissionWhoseMarkerNeedsThatVehicle()
        {
            using (GameRun run = new GameRun())
            {
                // Four cleared missions put the run past the last mission, where the vehicle
                // chooser offers random missions.
                Manager.Save("ClearedLevel", 4);
                Manager.WriteToDisc();
                // Button_RndATV at frame 950 chooses the ATV; the stick lines after it walk the
                // player to the marker on foot.
                run.Start("Game", NewProfile, NameTyped, StartProfile, "700 axis Left Stick Y = 1", "900 axis Left Stick Y = 0", "950 button Button_RndATV",
                    "1300 axis Left Stick Y = 1", "2050 axis Left Stick Y = 0").Until(2100);
                MissionBehavior mission = MissionBehavior.Instance;
                // The random flag and the display of the mission's second text show that the
                // random mission really started.
                Assert.True(mission._isRANDOM && run.Saw("MissionText = " + mission._textsList[1]));
                Assert.True(CharacterManager.Instance._isCharacterGearEquipped);
                // On foot at the marker: the step stays and the message names the vehicle the step needs
                Assert.Equal(1, mission._currentStep);
                Text message = (Text)Kit.Get(ShowGuiMsg.Instance, "msgText");
                _MissionActions[] reach = { _MissionActions.reachLocation_byATV, _MissionActions.reachLocation_bySnowMobile,
                    _MissionActions.reachLocation_byTracked, _MissionActions.reachLocation_byChopper };
                // Entry 45 plus the index is expected: 45 for the ATV, 46 snowmobile, 47 tracked,
                // 48 chopper; the first message is already shown, so the destination is checked
                // again only from the second action on.
                for (int i = 0; i < reach.Length; i++)
                {
                    mission.missionSteps[1]._actionNeeded = reach[i];
                    if (i > 0) mission._CheckDestination();
                    Assert.Equal(TextsManager.Instance._textsList[45 + i], message.text);
                }
            }
        }
    }
}
