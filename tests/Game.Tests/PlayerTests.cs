// The player in mission 2 (the old hut): on foot, the items, the injured hiker, the team mates and the dog, the
// briefing cut-scene, the hut door and the controller help; and the rules they rest on: the sticks' dead zone, the
// camera-mode limit, waypoint paths, the 20 nearest cliffs.
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays mission 2 through scripted pad input and checks the player, the items, the injured
    /// hiker, the team mates, the dog and the camera, mostly by the order of log lines through
    /// run.InOrder and by positions read at chosen frames. Mission2 saves two cleared missions so
    /// the menu offers mission 2, whose button is clicked at frame 200; Presses and Lines build the
    /// frame-stamped input lists the tests pass in. Shared scripts such as CloseChat, ToTheDoor and
    /// WholeMission are reused, so a change to their frames moves every test built on them. The
    /// rule tests start from the menu and set values on the input, controller or camera singletons
    /// directly.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>Closes Maria's briefing (the chat of mission 2's first step).</summary>
        const string CloseChat = "810 press Button0";
        /// <summary>
        /// The stick is held forward between these two frames, long enough to bring the player from
        /// the briefing to the hut door.
        /// </summary>
        const string ToTheDoor = "1225 axis Left Stick Y = 1", DoorReached = "1610 axis Left Stick Y = 0";

        /// <summary>Mission 2, started at frame 200 by the menu's mission button (a save with two missions cleared shows
        /// it), with these input lines.</summary>
        static GameRun Mission2(string[] settings, params string[] input)
        {
            // The settings array goes to the run; one test uses it to name the connected pad.
            GameRun run = new GameRun(null, settings);
            // The cleared count is saved and written to disk before Start, so the menu built by
            // the scene already offers mission 2.
            SaveManagerPro.Manager.Save("ClearedLevel", 2);
            SaveManagerPro.Manager.WriteToDisc();
            // The mission button line is placed first, then the caller's lines; the run is
            // advanced to frame 200, the frame of that click.
            run.Start("Game", Lines("200 button Button_Mission_2", input)).Until(200);
            return run;
        }

        static GameRun Mission2(params string[] input) { return Mission2(new string[0], input); }

        /// <summary>The scene at its menu (frame 200), with these input lines.</summary>
        static GameRun Menu(params string[] input)
        {
            GameRun run = new GameRun();
            run.Start("Game", input).Until(200);
            return run;
        }

        static Vector3 Player { get { return PlayerController.Instance.transform.position; } }

        /// <summary>
        /// Builds count press lines ten frames apart: Presses(1730, 3, "Right Shoulder") gives
        /// presses at 1730, 1740 and 1750.
        /// </summary>
        static string[] Presses(int from, int count, string button)
        {
            string[] lines = new string[count];
            for (int i = 0; i < count; i++) lines[i] = (from + i * 10) + " press " + button;
            return lines;
        }

        /// <summary>
        /// Flattens single lines and line arrays into one array in argument order; any other
        /// argument type, or null, throws at the cast or in AddRange.
        /// </summary>
        static string[] Lines(params object[] parts)
        {
            List<string> lines = new List<string>();
            foreach (object part in parts)
            {
                if (part is string) lines.Add((string)part);
                else lines.AddRange((string[])part);
            }
            return lines.ToArray();
        }

        [Fact]
        public void OnFootTheSticksWalkRunAndTurnButton0JumpsAndOnTheAtvTheShouldersCycleTheCamera()
        {
            using (GameRun run = Mission2(CloseChat, ToTheDoor, "1320 press Button3", "1350 axis Left Stick Y = 0", "1360 press Button3",
                "1370 press Button0", "1410 axis Left Stick X = -1", "1485 axis Left Stick X = 0", "1490 axis Right Stick X = 1",
                "1520 axis Right Stick X = 0", "1570 press Button1", "1670 press Right Shoulder", "1730 press Right Shoulder", "1790 press Right Shoulder"))
            {
                // The footstep audio source is read from the controller's audioFootSteps member,
                // so walking and running are told apart by its pitch.
                AudioSource steps = ((AudioFootSteps)Kit.Get(PlayerController.Instance, "audioFootSteps")).audioSource;
                run.Until(1289);
                float z = Player.z;
                // At walking pace the footsteps play at pitch 1.
                Assert.True(steps.isPlaying && steps.pitch == 1f);
                run.Until(1319);
                // Thirty frames of walking, from 1289 to 1319, move the player one unit along z.
                Assert.InRange(Player.z - z, 0.99f, 1.01f);
                run.Until(1349);
                // After Button3 at 1320 the next thirty frames add three more units, so running
                // covers three times the walking distance.
                Assert.InRange(Player.z - z, 3.99f, 4.01f);
                Assert.True(steps.isPlaying && steps.pitch > 1f);
                run.Until(1375);
                // The jump at 1370 stops the footsteps and lifts the controller off the ground.
                Assert.False(steps.isPlaying);
                Assert.False(PlayerController.Instance.GetComponent<CharacterController>().isGrounded);
                run.Until(1521);
                // The left stick at -1 from 1410 to 1485 moves the player to x near -82.5, and
                // thirty frames of right stick turn him to about 40 degrees.
                Assert.InRange(Player.x, -82.6f, -82.4f);
                Assert.InRange(PlayerController.Instance.transform.eulerAngles.y, 39f, 41f);
                // The camera sits exactly on the player's second first-person position.
                Assert.Equal(PlayerController.Instance.camFpsPositions[1].position, CameraManager.Instance.transform.position);
                run.Until(1850);
                // Button1 at 1570 puts the player in the driver's seat; the three shoulder presses
                // then step through the driving cameras and wrap back to first person.
                Assert.Equal(_CharacterAction.vehicleDriving, PlayerController.Instance._playerAction);
                run.InOrder("camera = driving, first person", "camera = driving, third person", "camera = driving, orbit", "camera = driving, first person");
            }
        }

        [Fact]
        public void ItemsEquipInTurnAndWorkBinocularsLampPistolRadioAndSearchToolAndAWrongItemIsRefused()
        {
            using (GameRun run = Mission2(Lines(CloseChat, ToTheDoor, DoorReached, Presses(1730, 12, "Right Shoulder"), "1870 press Left Shoulder",
                "1880 press Button0", "1950 press Button0", Presses(1970, 7, "Right Shoulder"), "2050 press Button0", Presses(2130, 3, "Right Shoulder"),
                "2220 press Button0", Presses(2290, 4, "Right Shoulder"), "2340 press Button0", Presses(2770, 4, "Left Shoulder"), "2820 press Button0",
                Presses(3170, 5, "Right Shoulder"), "3230 press Button0")))
            {
                // Frame 3560 is after the last press of the script at 3230.
                run.Until(3560);
                List<string> icons = new List<string>();
                // Twelve right-shoulder presses show Item1 to Item11 and then Item0, since i % 12
                // turns 12 into 0.
                for (int i = 1; i <= 12; i++) icons.Add("HUD item icon = Item" + i % 12);
                run.InOrder("gear = off", "gear = on");
                run.InOrder(icons.ToArray());
                // Binoculars narrow the view to 20 degrees and hide the minimap until put away,
                // the lamp turns on, Item10 gives texts entry 39 while the effect is quiet, the
                // signal pistol fires a flare, and radio and search tool each move the mission
                // text on.
                run.InOrder("HUD item icon = Item11", "item in use = binoculars", "minimap = hidden", "camera view = 20 degrees",
                    "camera view = 70 degrees", "minimap = shown", "HUD item icon = Item7", "lamp = on",
                    "HUD item icon = Item10", "sound effect = quiet", "Msg = " + TextsManager.Instance._textsList[39], "sound effect = playing",
                    "HUD item icon = Item2", "item in use = signal pistol", "flare = (-80, 0, 14)", "MissionText = Call the base",
                    "item in use = radio", "MissionText = Probe the snow", "item in use = search tool", "MissionText = Walk up the slope");
            }
        }

        /// <summary>Mission 2 from the hut door to the injured hiker on the team mates' stretcher.</summary>
        static readonly string[] WholeMission = Lines(CloseChat, ToTheDoor, DoorReached, Presses(1730, 2, "Right Shoulder"), "1750 press Button0",
            Presses(2170, 4, "Left Shoulder"), "2210 press Button0", Presses(2570, 5, "Right Shoulder"), "2620 press Button0",
            "2970 axis Left Stick Y = 1", "3120 axis Left Stick Y = 0", "3270 press Button1", "3290 axis Left Stick X = 1", "3470 axis Left Stick X = 0",
            "3570 press Button1", "3670 press Button3", "3770 press Button3", "4370 axis Left Stick X = -1", "4430 axis Left Stick X = 0",
            "4430 axis Left Stick Y = 1", "4830 axis Left Stick Y = 0", Presses(4970, 2, "Right Shoulder"), "4990 hold Button0", "5050 release Button0",
            "5070 press Right Shoulder", "5080 press Button0", "5450 press Button0", "5800 press Button0");

        [Fact]
        public void TheRightItemTreatsTheHikerWhoIsCarriedAndLaidOnTheStretcher()
        {
            using (GameRun run = Mission2(WholeMission))
            {
                run.Until(5700);
                // The first injured NPC of the mission is the hiker the script treats and carries.
                NpcInjuredController hiker = MissionBehavior.Instance.injuredNpcsInMission[0].GetComponent<NpcInjuredController>();
                // The hiker's parent's parent is the player's transform, so at 5700 the hiker is
                // carried and moves with the player.
                Assert.Equal(PlayerController.Instance.transform, hiker.transform.parent.parent);
                run.Until(5930);
                // The pop-up with texts entry 39 comes after the bandage step; the hiker is
                // bandaged, then held, laid on the stretcher and finally removed.
                run.InOrder("MissionText = Put bandages", "PopUpText = " + TextsManager.Instance._textsList[39], "hiker = (-74, 0, 31), bandaged",
                    "MissionText = Pick up", "held at CarryPoint, bandaged", "MissionText = Lay the hiker", "stretcher = (-77, 0, 31), the hiker on it", "hiker = gone");
                // The stretcher's blanket is switched on once the hiker lies on it.
                Assert.True(NpcStretcher.Instance.blanketObj.activeSelf);
            }
        }

        /// <summary>The waypoints one character walks to, in order, from its view lines.</summary>
        static string Path(GameRun run, string who)
        {
            List<string> path = new List<string>();
            foreach (string line in run.Lines)
            {
                // The marker "walking to waypoint_" is 20 characters long, so the text after it is
                // the waypoint's number.
                int at = line.IndexOf("walking to waypoint_");
                // Only view lines of the named character count, and only those that report walking
                // to a waypoint.
                if (!line.StartsWith("view: " + who + " = ") || at < 0) continue;
                string wp = line.Substring(at + 20);
                // Repeats of the last entry are dropped, so a character reported on many frames at
                // one waypoint counts once, while a later return to an earlier waypoint is kept.
                if (path.Count == 0 || path[path.Count - 1] != wp) path.Add(wp);
            }
            return string.Join(",", path);
        }

        [Fact]
        public void TeamMatesWalkTheirWaypointPathBoardTheCartAndLeaveItAndTheDogFollowsStaysAndSearches()
        {
            using (GameRun run = Mission2(WholeMission))
            {
                run.Until(3460);
                GameObject dog = MissionBehavior.Instance.teamMatesInMission[3];
                // At 3460 the dog is within 5 units of the player.
                Assert.InRange(Vector3.Distance(dog.transform.position, Player), 0f, 5f);
                run.Until(4450);
                // Both team mates walk 1, 2, 3, then 5 and 8, and back down 7 and 6, the path a
                // string like "1a3,5,8r6" produces.
                Assert.Equal("1,2,3,5,8,7,6", Path(run, "Maria"));
                Assert.Equal("1,2,3,5,8,7,6", Path(run, "Karl"));
                Assert.Equal("12,13,14", Path(run, "Dog1"));
                run.InOrder("MissionText = Call the dog", "Dog1 does = nothing, follows the player", "MissionText = Tell the dog to stay",
                    "Dog1 does = nothing", "MissionText = Send the dog", "MissionText = Follow the dog", "Dog1 does = sniffing",
                    "Dog1 = (-73, 0, 28)", "MissionText = Maria gets on", "Maria = (-70, 1, 26) on FrontSeat", "MissionText = Walk to the hiker");
                // The team mate's last view line places her at (-73, 1, 24).
                Assert.Equal("view: Maria = (-73, 1, 24)", run.Last("view: Maria"));
                // The mission now waits on a plain go-to step.
                Assert.Equal(_MissionActions.goTo_simple, MissionBehavior.Instance._getCurrentActionStep);
            }
        }

        [Fact]
        public void TheBriefingChatTakesTheCameraClosesOnPauseAfterTwoSecondsAndTheCameraFliesShakesAndSettles()
        {
            // CloseChat's press at 810 is not in this script, so the Pause press at 1000 is what
            // closes the chat.
            using (GameRun run = Mission2("720 press Button0", "1000 press Pause"))
            {
                run.Until(730);
                Assert.NotNull(MissionChat.Instance);
                Transform fake = PlayerCutSceneControl.Instance.transform;
                Transform camera = CameraManager.Instance._cameraTransform;
                run.Until(980);
                // At 980 the camera looks within one degree of the fake player.
                Assert.InRange(Vector3.Angle(camera.forward, fake.position - camera.position), 0f, 1f);
                run.Until(1050);
                // By 1050 the shake component has been removed from the main camera.
                Assert.Null(Camera.main.GetComponent<CameraShake>());
                // Compared with == rather than Assert.Null, since a destroyed Unity object only
                // compares equal to null through Unity's operator.
                Assert.True(MissionCamCutScene.Instance == null);
                run.InOrder("camera view = 70 degrees, shaking", "Dialog_Background = Maria: A hiker", "camera = mission cut-scene at (-78, 2, 3)",
                    "fake player = (-86, 1, 1) shown", "camera = mission cut-scene, looking at the fake player at (-92, 3, 0)",
                    "camera = mission cut-scene, looking at the fake player at (-92, 3, 8)", "camera view = 70 degrees",
                    "fake player = (-86, 1, 8) shown", "looking at the fake player at (-89, 3, 13)", "Dialog_Background = ", "MissionText = Put on your rescue gear");
                // Closing the briefing moves the mission to its second step.
                Assert.Equal(1, MissionBehavior.Instance._currentStep);
            }
        }

        [Fact]
        public void ACutSceneCameraOnATeamMatesFaceEndsThereAndTheBriefingCloses()
        {
            using (GameRun run = Mission2(CloseChat))
            {
                MissionStep briefing = GameScene.missions[1].GetComponent<MissionBehavior>().missionSteps[0];
                MissionCamCutScene cut = briefing._camMissionCutScene.GetComponent<MissionCamCutScene>();
                // With nothing to follow and the face option on, the briefing cut-scene looks at
                // the second team mate and keeps the camera there when it finishes.
                cut._objsToFollow = new Transform[0];
                cut._lookToTeamMateFace = true;
                cut._targetCharacter = _TeamMateID.teamMate2_Karl;
                cut._forceCamToCutSceneWhenFinish = true;
                run.Until(780);
                // The face point is the _lockCamPosition of the team mate at index 1.
                Transform face = MissionBehavior.Instance.teamMatesInMission[1].GetComponent<NpcTeamMateController>()._lockCamPosition;
                Assert.True(MissionCamCutScene.Instance == null);
                // At 780 the cut-scene camera is gone and the camera stays within half a unit of
                // that point.
                Assert.InRange(Vector3.Distance(CameraManager.Instance.transform.position, face.position), 0f, 0.5f);
                run.Until(830);
                // CloseChat at 810 closes the briefing by 830 without any exception logged.
                Assert.True(MissionChat.Instance == null);
                Assert.False(run.Saw("exception:"));
            }
        }

        [Fact]
        public void FacingTheHutDoorTheWalkingPlayerOpensItAwayFromHim()
        {
            using (GameRun run = Mission2(CloseChat, ToTheDoor, DoorReached))
            {
                Transform hinge = GameObject.Find("HutDoorHinge").transform;
                run.Until(1400);
                // Reached while walking, the door is still shut at 1400.
                Assert.Equal(0f, hinge.eulerAngles.y);
                run.Until(1480);
                Assert.InRange(Player.z, 8f, 9f);
                // The log shows the door at -45 and then -90 degrees; eulerAngles reports -90 as
                // 270, hence the range 269 to 280 with the player between 8 and 9 on z.
                Assert.InRange(hinge.eulerAngles.y, 269f, 280f);
                run.InOrder("hut door = open -45 degrees, to the north", "hut door = open -90 degrees, to the north");
            }
        }

        [Fact]
        public void WithAPlayStationPadTheControlsHelpShowsItsPagesAndGlyphsUICancelGoesBackAndFocusReturnsToTheStick()
        {
            // The setting names a PlayStation pad, so the controls help shows the PS4 pages and
            // glyphs.
            using (GameRun run = Mission2(new[] { "REWIRED_JOYSTICK=Sony DualShock 4" }, CloseChat, "1270 press Pause", "1290 button Button_Controls",
                "1310 axis UIHorizontal = 1", "1340 axis UIHorizontal = 0", "1370 press UICancel", "1400 mouse 100 100",
                "1440 axis Left Stick X = 0.5", "1445 axis Left Stick X = 0", "1470 press Pause"))
            {
                run.Until(1480);
                // UIHorizontal pages forward from page 1 to 3, UICancel closes the help and
                // reselects its button, the mouse move at 1400 clears the selection and the stick
                // brings it back.
                run.InOrder("log: Input found: Sony DualShock 4", "controls page = PS4_Page1", "controls notes = keyboard keys",
                    "controls glyphs = Glyphs_PS4", "controls page = PS4_Page2", "controls page = PS4_Page3", "controls page = closed",
                    "selected = Button_Controls", "selected = nothing", "selected = Button_Controls", "minimap = shown");
                // Pause at 1470 resumes the game.
                Assert.Equal(GameState.canPlay, SceneGame.Instance._gameState);
            }
        }

        // ------------------------------------------------------------ rules

        [Fact]
        public void TheSticksIgnoreValuesInsideTheDeadZoneOfAQuarter()
        {
            using (GameRun run = Menu())
            {
                // Values are written straight into the Rewired player's axes, bypassing any
                // device.
                Rewired.Player pad = Rewired.ReInput.players.GetPlayer(0);
                // Values below 0.25 in either direction read as 0; 0.25 and beyond pass unchanged,
                // with no rescaling after the dead zone, so -0.3 reads -0.3.
                foreach ((float value, float read) in new[] { (0.24f, 0f), (-0.24f, 0f), (0.25f, 0.25f), (-0.3f, -0.3f), (1f, 1f) })
                {
                    foreach (string axis in new[] { "Left Stick X", "Left Stick Y", "Right Stick X", "Right Stick Y" }) pad.SetAxis(axis, value);
                    run.Frames(1);
                    InputManager input = InputManager.Instance;
                    // All four axes, both sticks on both directions, share the same dead zone.
                    Assert.Equal(new[] { read, read, read, read }, new[] { input._inputHorizontal, input._inputVertical, input._inputRotationX, input._inputRotationY });
                }
            }
        }

        [Fact]
        public void TheShouldersCycleThreeCameraModesButOnlyTwoWhilePilotingTheChopperEvenInCheatMode()
        {
            using (GameRun run = Menu(Lines(Presses(210, 3, "Right Shoulder"), "240 press Left Shoulder", Presses(250, 2, "Right Shoulder"),
                "270 press Left Shoulder", Presses(280, 3, "Right Shoulder"))))
            {
                InputManager input = InputManager.Instance;
                // Runs to the frame and names the active mode, checked in the order fps, tps,
                // orbit.
                string Mode(int frame)
                {
                    run.Until(frame);
                    return input._fpsMode ? "fps" : input._tpsMode ? "tps" : input._orbitCamMode ? "orbit" : "none";
                }
                // On foot the right shoulder cycles tps, orbit and fps, and the left shoulder at
                // 240 steps back to orbit.
                Assert.Equal(new[] { "tps", "orbit", "fps", "orbit" }, new[] { Mode(210), Mode(220), Mode(230), Mode(240) });
                Kit.Set(PlayerController.Instance, "vehicleTypeDriving", _VehicleType.chopper);
                Kit.Set(PlayerController.Instance, "playerAction", _CharacterAction.vehicleDriving);
                // As chopper pilot the mode left at orbit stays until the next press; after it,
                // presses only alternate fps and tps.
                Assert.Equal(new[] { "orbit", "fps", "tps", "fps" }, new[] { Mode(245), Mode(250), Mode(260), Mode(270) });
                Kit.Set(CheatSystem.instance, "mode", CheatSystem.Modes.Debug);
                // Debug cheat mode does not bring orbit back: presses at 280, 290 and 300 still
                // alternate tps and fps.
                Assert.Equal(new[] { "tps", "fps", "tps" }, new[] { Mode(280), Mode(290), Mode(300) });
            }
        }

        [Fact]
        public void WaypointPathsCountUpWithAAndDownWithR()
        {
            using (GameRun run = Menu())
            {
                NpcTeamMateController mate = Object.Instantiate(Scenes.TeamMatePrefabs[0]).GetComponent<NpcTeamMateController>();
                // "1a3" expands to 1, 2, 3, commas separate parts, "8r6" counts down 8, 7, 6, and
                // "4" is a single waypoint.
                mate._Waypoint_SearchAndSet("1a3,5,8r6,4");
                PlayerCutSceneControl.Instance._Waypoint_SearchAndSet("1a3,5,8r6,4");
                run.Frames(20);
                string expected = "waypoint_1 waypoint_2 waypoint_3 waypoint_5 waypoint_8 waypoint_7 waypoint_6 waypoint_4";
                Assert.Equal(expected, string.Join(" ", mate.waypointsList.ConvertAll(w => w.name)));
                // The cut-scene player parses the same string into the same list.
                Assert.Equal(expected, string.Join(" ", PlayerCutSceneControl.Instance.waypointsList.ConvertAll(w => w.name)));
            }
        }

        [Fact]
        public void OnlyTheTwentyCliffsNearestThePlayerShowTheirRocks()
        {
            using (GameRun run = Menu())
            {
                List<Transform> cliffs = new List<Transform>();
                // The cliffs are gathered once by tag and sorted again at each position.
                foreach (GameObject cliff in GameObject.FindGameObjectsWithTag("cliff")) cliffs.Add(cliff.transform);
                foreach (float z in new[] { -20f, 26f, 72f })
                {
                    PlayerController.Instance.transform.position = new Vector3(-80f, 0f, z);
                    // Ninety frames let the rocks update before they are read.
                    run.Frames(90);
                    cliffs.Sort((a, b) => Vector3.Distance(a.position, Player).CompareTo(Vector3.Distance(b.position, Player)));
                    Assert.Equal(24, cliffs.Count);
                    // At each of the three positions along z, the 20 nearest of the 24 cliffs show
                    // their first child and the other 4 hide it.
                    for (int i = 0; i < cliffs.Count; i++) Assert.Equal(i < 20, cliffs[i].GetChild(0).gameObject.activeSelf);
                }
            }
        }
    }
}
