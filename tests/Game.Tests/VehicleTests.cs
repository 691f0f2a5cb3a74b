// The vehicles as the Game scene runs them: mission 3 (ATV, stretcher cart, snowmobile, tracked vehicle, Maria
// driving it along waypoints, the cut-scene chopper, NPC cars yielding to sirens, the weather, then Karl flying the
// chopper to the cliff, the winch and the ropes of the climber's rescue) and mission 4 (the chopper and its winch, then
// the snowmobile's cart, Maria driving the ATV and the rescue chopper's rope stretcher), played from a save whose earlier
// missions are completed; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays missions 3 and 4 from scripted frame-stamped input and checks the vehicles through log
    /// order, positions, joints and members of the vehicle singletons. Play saves the earlier
    /// missions as cleared, so the profile made from the menu starts the requested mission, and it
    /// drops input lines past a cut-off so a test stops the script where its checks end. Several
    /// tests share the Mission3 and Mission4 scripts, cutting them with Take or extending them with
    /// extra lines, so a change to either script shifts every test built on it. The rule tests move
    /// vehicles or set members directly and read the outcome a few frames later.
    /// </summary>
    public class VehicleTests
    {
        /// <summary>
        /// The whole of mission 3 as input; lines are in rising frame order, so Take and the
        /// cut-off of Play both cut the script at a point in time.
        /// </summary>
        static readonly string[] Mission3 =
        {
            "190 click @ButtonNew_1", "195 type Ann\\n", "200 click @ButtonStart_1", "660 axis Left Stick Y = 1", "720 axis Left Stick Y = 0", "850 press Button1",
            "1000 press Button3", "1030 press Button3", "1040 press Button1",
            "1050 press DPad-Up", "1055 press DPad-Left", "1060 press DPad-Right", "1065 press Button2",
            "1070 axis Left Stick Y = 1", "1100 axis Left Stick X = 0.5", "1110 axis Left Stick X = -0.5", "1120 axis Left Stick X = 0",
            "1130 axis Left Stick Y = 0", "1200 hold Button0", "1215 release Button0",
            "1705 press DPad-Left", "1710 press DPad-Right", "1720 hold Button0", "1760 release Button0", "1770 press Button3", "1800 press Button1",
            "1900 axis Left Stick X = -1", "1920 axis Left Stick X = 0", "1930 press DPad-Down",
            "2150 axis Left Stick X = -1", "2160 axis Left Stick X = 0", "2170 axis Left Stick Y = 1", "2280 axis Left Stick Y = 0", "2290 press Button1",
            "2450 press Button3", "2460 axis Left Stick Y = 1", "2500 axis Left Stick Y = 0", "2560 hold Button0", "2600 release Button0",
            "2620 press Button3", "2650 press Button1", "2760 axis Left Stick X = 1", "2780 axis Left Stick X = 0", "2790 press Button1",
            "2950 press Button3", "2960 axis Left Stick Y = 1", "3360 axis Left Stick Y = 0", "3380 hold Button0", "3420 release Button0",
            "3440 press Button3", "3460 press Button1", "3650 press Button1",
            "5400 press Button1", "5480 axis Left Stick X = 1", "5480 axis Left Stick Y = 1", "5630 axis Left Stick X = 0", "5650 axis Left Stick Y = 0",
            "6660 press Button1", "7960 axis Left Stick Y = 1", "8050 axis Left Stick Y = 0", "8160 axis Left Stick Y = -1", "8860 axis Left Stick Y = 0",
            "9310 axis Left Stick Y = 1", "9330 axis Left Stick Y = 0", "9460 press Right Shoulder", "9465 press Right Shoulder", "9470 press Right Shoulder",
            "9475 press Right Shoulder", "9480 press Right Shoulder", "9485 press Right Shoulder", "9500 press Button0",
            "9910 axis Left Stick Y = 1", "10560 axis Left Stick Y = 0"
        };

        /// <summary>
        /// The whole of mission 4 as input; its first three lines make and start the profile, and
        /// Take relies on the lines keeping their order.
        /// </summary>
        static readonly string[] Mission4 =
        {
            "190 click @ButtonNew_1", "195 type Ann\\n", "200 click @ButtonStart_1", "800 axis Left Stick Y = 1", "890 axis Left Stick Y = 0", "1000 press Button1",
            "1150 press Button3", "1300 axis Left Stick Y = 1", "1760 axis Left Stick X = 1",
            "1780 axis Left Stick Y = 0", "1780 axis Right Stick Y = 1", "1795 axis Left Stick X = -1", "1860 axis Right Stick X = 1",
            "1865 axis Left Stick X = 1", "1875 axis Right Stick X = 0", "1900 axis Left Stick X = 0", "1960 axis Right Stick Y = 0",
            "2200 press DPad-Down", "2400 press Button3", "2500 axis Left Stick Y = -1", "2800 axis Left Stick Y = 0",
            "2850 axis Left Stick Y = 1", "3150 axis Left Stick Y = 0", "3200 press Button3", "3400 press DPad-Down",
            "3500 axis Right Stick Y = 1", "3530 press Button3", "3640 axis Right Stick Y = 0", "3640 axis Left Stick Y = -1",
            "4000 press Button3", "4100 press Button1", "4140 axis Left Stick Y = 0", "4250 press DPad-Down", "4460 axis Left Stick Y = -1",
            "4490 axis Left Stick Y = 0", "4500 press Button1", "5060 press Button1", "5250 axis Left Stick Y = 1", "5400 axis Left Stick Y = 0",
            "5500 press Button0", "5750 axis Left Stick Y = 1", "5840 axis Left Stick Y = 0", "5900 press Button0"
        };

        /// <summary>The Game scene with a save whose missions before this one are completed; a profile is made and started
        /// from the menu, so this mission is loaded. Input lines after the given frame are left out.</summary>
        static GameRun Play(int mission, IEnumerable<string> input, int upTo)
        {
            GameRun run = new GameRun();
            // Saving mission - 1 as cleared makes the new profile's first mission the requested
            // one: Play(3, ...) saves 2.
            SaveManagerPro.Manager.Save("ClearedLevel", mission - 1);
            SaveManagerPro.Manager.WriteToDisc();
            // The filter parses the first space-separated token of each line, so every line must
            // start with a whole number; a line at exactly upTo is kept, and Start is returned
            // without running frames.
            return run.Start("Game", input.Where(l => int.Parse(l.Split(' ')[0]) <= upTo).ToArray());
        }

        [Fact]
        public void AtvAndSnowMobile_DriveToTheirMarkers_AndTheCartHooksUp()
        {
            // Input is cut at 2650, the frame the test runs to, so the tracked-vehicle part of the
            // script is not played.
            using (GameRun run = Play(3, Mission3, 2650))
            {
                run.Until(2650);
                // Refusals come before the right action: getting out with the engine on is refused
                // and the ATV must be switched off before the cart is hooked.
                run.InOrder("Get on the ATV.", "Drive the ATV to the marker.", "You can't do that now", "Switch the engine off before getting out",
                    "ATV lights = headlights on, brake lights off, beacons turning, siren on, horn on",
                    "ATV wheels = steered 20 degrees, rolling", "ATV = engine on, speed 35", "ATV wheels = steered 0 degrees, rolling, braked",
                    "Switch off, get off and hook the stretcher cart", "ATV = engine off", "Connecting the stretcher cart...", "ATV cart = hooked to the ATV",
                    "Ride the snowmobile to the marker.", "You must be on the snowmobile", "snowmobile = engine on, speed",
                    "Drive the tracked vehicle to the marker.", "snowmobile = engine off");
                // The cart's joint holds the ATV's rigidbody, which is what a hooked cart means
                // here.
                Assert.Same(VehicleATV.Instance.GetComponent<Rigidbody>(), VehicleCart.Instance.jointToConnect.connectedBody);

                // an ATV left on its side is set upright after three seconds
                Transform atv = VehicleATV.Instance.transform;
                atv.rotation = Quaternion.Euler(0f, 0f, 90f);
                run.Until(2900);
                // Rolled to 90 degrees, the ATV must be back within one degree of upright 250
                // frames later; DeltaAngle maps 359 to -1, so a lean to either side is measured
                // the same way.
                Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, atv.eulerAngles.z)) < 1f, "the ATV lies on its side");
            }
        }

        [Fact]
        public void Tracked_DrivesWithItsDoorsAndTracks()
        {
            using (GameRun run = Play(3, Mission3, 3560))
            {
                // Run to 3560, after the tracked drive and the hand-over of the wheel.
                run.Until(3560);
                // The rear doors open and the tracks turn at 0.5 before the drive, faster at
                // speed, and stop at 0.0 after the doors close on getting out.
                run.InOrder("Drive the tracked vehicle to the marker.", "tracked rear doors = open", "tracked tracks = speed 0.5",
                    "tracked = engine on, speed 15", "tracked tracks = speed 0.9", "Switch off the engine and get out.", "tracked rear doors = closed",
                    "tracked tracks = speed 0.0", "Maria drives now");
            }
        }

        [Fact]
        public void Chopper_SpinsUpLiftsWinchesAndLands_ThenTheSnowMobileCartTheAtvAndTheRopeStretcher()
        {
            using (GameRun run = Play(4, Mission4, 6100))
            {
                run.Until(1620);
                Transform chopper = VehicleChopper.Instance.transform;
                // At 1620 the engine is on but the chopper is still below 0.1 m, so lift waits for
                // the rotor spin-up.
                Assert.True(VehicleChopper.Instance.engineON && chopper.position.y < 0.1f, "lifted during the spin-up");
                run.Until(1790);
                Vector3 lifted = chopper.position;
                // By 1790 it is above 8 m.
                Assert.True(lifted.y > 8f);
                run.Until(1880);
                // Between 1790 and 1880 the right stick moves it more than 3 m on z and 0.3 m on
                // x, so it pitches and rolls under the stick.
                Assert.True(chopper.position.z - lifted.z > 3f && Mathf.Abs(chopper.position.x - lifted.x) > 0.3f, "no pitch or roll");
                run.Until(4400);
                run.InOrder("rotor spinning up", "chopper = engine on, at (85, 5, -30)", "heading 10", "heading 0", "Hold the position and open the side door.",
                    "side door open", "Switch the winch on.", "Lower Maria", "hook 18 m down, Maria on the hook", "Winch Maria and the stretcher back up.",
                    "hook 0 m down, Maria on the hook, stretcher on the hook", "Switch the winch off.", "Close the side door.", "stretcher inside",
                    "Fly back and land", "weather = night", "You can't land or switch off here", "Switch off the engine and get out.",
                    "chopper = engine off");
                // The chopper lands within 5 m of the helipad marker.
                Assert.True(Vector3.Distance(chopper.position, GameObject.Find("MarkerHelipad").transform.position) < 5f, "not on the helipad");

                // the player hooks the snowmobile's cart and rides in it, Karl and Maria drive along their waypoints; the
                // skier goes onto the rescue chopper's rope stretcher
                run.Until(4900);
                // The player's parent's parent is the snowmobile cart, so he is riding in it.
                Assert.Same(VehicleCartSnow.Instance.transform, PlayerController.Instance.transform.parent.parent);
                run.Until(6100);
                run.InOrder("hook the stretcher cart to the snowmobile", "snowmobile cart = hooked to the snowmobile", "get in the cart",
                    "Karl driving", "Ride along to the gully", "ATV = engine on, speed 80", "Maria driving", "Get out of the cart.", "Pick the skier up.",
                    "held at CarryPoint", "Carry him to the rope stretcher", "rope stretcher at (75, 0, 95), the injured person on it", "hiker = gone", "Mission complete");
                Assert.Same(VehicleSnowMobile.Instance.GetComponent<Rigidbody>(), VehicleCartSnow.Instance.jointToConnect.connectedBody);
                // The ATV driven by the team mate ends within 6 m of waypoint_333.
                Assert.True(Vector3.Distance(VehicleATV.Instance.transform.position, GameObject.Find("waypoint_333").transform.position) < 6f);
                // No exception line appears in the whole run.
                Assert.False(run.Saw("exception:"));
            }
        }

        [Fact]
        public void Chopper_ASecondPressOfTheWinchSwitchSkipsNoStep()
        {
            // An extra winch-switch press five frames after the first; the mission is still at
            // step 5 by 2500 and lowering still follows switching on.
            using (GameRun run = Play(4, Mission4.Append("2405 press Button3"), 2500))
            {
                run.Until(2500);
                Assert.Equal(5, MissionBehavior.Instance._currentStep);
                run.InOrder("Switch the winch on.", "Lower Maria");
            }
        }

        [Fact]
        public void WithoutTheRescueGear_ThePlayerDoesNotDriveTheTrackedVehicle()
        {
            // mission 4 starts without the gear; the player runs to the tracked vehicle instead of the chopper
            string[] input = Mission4.Take(3).Concat(new[] { "700 press Button3", "700 axis Left Stick X = -1", "700 axis Left Stick Y = -1",
                "998 axis Left Stick Y = 0", "1055 axis Left Stick X = 0", "1060 press Button1" }).ToArray();
            using (GameRun run = Play(4, input, 1100))
            {
                run.Until(1100);
                Assert.False(CharacterManager.Instance._isCharacterGearEquipped);
                Assert.True(Vector3.Distance(PlayerController.Instance.transform.position, VehicleTracked.Instance.transform.position) < 4f);
                // Within 4 m of the tracked vehicle yet without the gear, the player stays on
                // foot.
                Assert.Equal(_CharacterAction.onFoot, PlayerController.Instance._playerAction);
            }
        }

        [Fact]
        public void AiDriving_TrackedFollowsItsPath_CutSceneChopperFlies_ThenTheChopperAndTheRopesToTheCliffRescue()
        {
            using (GameRun run = Play(3, Mission3, 10800))
            {
                run.Until(4500);
                VehicleChopperCutScene chopper = VehicleChopperCutScene.Instance;
                // At 4500 the cut-scene chopper is more than 20 m from waypoint_301 and more than
                // 8 m above the rope stretcher, so it is flying.
                Assert.True(Vector3.Distance(chopper.transform.position, GameObject.Find("waypoint_301").transform.position) > 20f);
                Assert.True(chopper.transform.position.y - VehicleChopperRopeStretcher.Instance.transform.position.y > 8f);
                run.Until(5350);
                run.InOrder("Maria drives now", "Ride along to the base.", "tracked lights = headlights on, brake lights off, beacons turning, siren on",
                    "cut-scene chopper = at (100, 25, 60)", "Get out of the tracked vehicle.");
                // The tracked vehicle driven by the team mate ends within 6 m of waypoint_206.
                Assert.True(Vector3.Distance(VehicleTracked.Instance.transform.position, GameObject.Find("waypoint_206").transform.position) < 6f);
                // step 18 (the climber's call) lets the player go from the rope; after the item of step 20 he stays on the new rope
                run.Until(10800);
                // The rope sequence: the player is lowered on the hook, goes down the rope to
                // point 5, the climber's cut-scene plays, then the player climbs back up and rides
                // the hook with the stretcher.
                run.InOrder("chopper pilots = DriverKarl", "chopper rear doors = open", "Maria looks = casual", "Karl flies you to the cliff.",
                    "chopper rear doors = closed", "chopper pilots = DriverMaria DriverKarl", "Maria looks = casual, hidden", "hook 18 m down, the player on the hook",
                    "Unhook on the ledge", "player special trigger = on", "player rope = on the rope, going down to point 5", "Can you see him?",
                    "climber cut-scene = waving a flare", "Climber: Over here!", "player rope = off", "player special trigger = off", "climber cut-scene = -",
                    "hiker = (221, 0, 179), bandaged", "Climb back up", "player rope = on the rope, going up to point 5", "player rope = off",
                    "stretcher on the hook, the player on the hook", "Mission complete");
                Assert.False(run.Saw("exception:"));
            }
        }

        [Fact]
        public void NpcCars_LoopTheirRoad_AndYieldToASiren()
        {
            using (GameRun run = Play(3, Mission3, 1600))
            {
                run.Until(1600);
                run.InOrder("NPC car 1 = driving", "beacons turning, siren on", "swerving for a siren", "braking for a siren");
                // The first car returned is followed through the run.
                VehicleNpc car = UnityEngine.Object.FindObjectsOfType<VehicleNpc>()[0];
                int waypoint = car._aiWpCurrent;
                run.Until(2300);
                // A lower waypoint index at 2300 than at 1600 shows the car wrapped round to the
                // start of its road.
                Assert.True(car._aiWpCurrent < waypoint, "the car did not start its road again");
            }
        }

        [Fact]
        public void Weather_TheMissionSetsDayTimeFogWindAndSnow()
        {
            // Cutting input at 200 leaves only the profile lines, so the weather at 700 comes from
            // the mission alone.
            using (GameRun run = Play(3, Mission3, 200))
            {
                run.Until(700);
                TOD_Sky sky = UnityEngine.Object.FindObjectOfType<TOD_Sky>();
                // Hour 9, with fog, wind and clouds each at 0.2.
                Assert.Equal(new[] { 9f, 0.2f, 0.2f, 0.2f }, new[] { sky.hour, sky.fogginess, sky.windSpeed, sky.cloudCoverage });
                // Exactly one particle system sits under Climate, named Climate_snow20.
                Assert.Equal("Climate_snow20", string.Join(" ", GameObject.Find("Climate").GetComponentsInChildren<ParticleSystem>().Select(p => p.name)));
                Assert.True(run.Saw("weather = morning (9 h), fog 0.2, wind 0.2, clouds 0.2, snow Climate_snow20 45/s"));
            }
        }

        // ------------------------------------------------------------ rules

        [Fact]
        public void WaypointPaths_RangesReversedRangesAndSingles()
        {
            using (GameRun run = Play(3, Mission3, 200))
            {
                run.Until(700);
                VehicleTracked.Instance._Waypoint_SearchAndSet("201a203,205,208r206");
                VehicleChopper.Instance._Waypoint_SearchAndSet("303r301,305");
                run.Frames(20);
                // "201a203" gives 201 to 203, "208r206" counts down 208 to 206; Substring(9) drops
                // the nine characters of "waypoint_".
                Assert.Equal("201 202 203 205 208 207 206", string.Join(" ", VehicleTracked.Instance._aiWaypointsList.Select(w => w.name.Substring(9))));
                // "303r301" counts down from 303 to 301 before the single 305.
                Assert.Equal("303 302 301 305", string.Join(" ", VehicleChopper.Instance._aiWaypointsList.Select(w => w.name.Substring(9))));
            }
        }

        [Fact]
        public void Atv_SpeedLimits_AndTooFastToStop()
        {
            // Take(9) stops before the mission's own ATV drive; the stick then reverses from 1070,
            // the brake is held 1100 to 1200, reverse runs to 1400, brake to 1560, then full
            // forward, and Button3 at 1950 tries the engine switch.
            string[] input = Mission3.Take(9).Concat(new[] { "1070 axis Left Stick Y = -1", "1100 axis Left Stick Y = 0", "1100 hold Button0", "1200 release Button0",
                "1200 axis Left Stick Y = -1", "1400 axis Left Stick Y = 0", "1400 hold Button0",
                "1560 release Button0", "1570 axis Left Stick Y = 1", "1950 press Button3" }).ToArray();
            using (GameRun run = Play(3, input, 2000))
            {
                // the brake, with the stick let go while reversing, brings the ATV to rest
                run.Until(1180);
                Vector3 braked = VehicleATV.Instance.transform.position;
                run.Until(1190);
                // With the stick let go, ten frames on the brake move the ATV less than 0.05.
                Assert.True(Vector3.Distance(braked, VehicleATV.Instance.transform.position) < 0.05f, "still reversing on the brake");
                float fastest = 0f, reverse = 0f;
                // Speeds sampled every ten frames: those up to 1400 give the reverse top speed,
                // those after 1800 the forward top speed; braking and accelerating in between are
                // skipped.
                for (int frame = 1200; frame <= 2000; frame += 10)
                {
                    run.Until(frame);
                    if (frame <= 1400) reverse = Math.Max(reverse, VehicleATV.Instance.currentSpeed);
                    else if (frame > 1800) fastest = Math.Max(fastest, VehicleATV.Instance.currentSpeed);
                }
                // the engine stays on at speed: the switch is not taken, and the mission's own switch-off is refused
                Assert.True(VehicleATV.Instance.engineON && VehicleATV.Instance.currentSpeed > 20f);
                VehicleATV.Instance._AutoGetOutOfVehicle();
                // Calling the mission's switch-off at speed leaves the engine on and logs the
                // too-fast message.
                Assert.True(VehicleATV.Instance.engineON && run.Saw("You are going too fast for that"));
                // Forward top speed falls between 75 and 83, reverse between 25 and 33.
                Assert.InRange(fastest, 75f, 83f);
                Assert.InRange(reverse, 25f, 33f);
            }
        }

        [Fact]
        public void SnowMobileAndTracked_StopOnTheBrakeAfterReversing()
        {
            // reversing, then the brake with the stick let go; the snowmobile, still too fast, keeps its engine on at the switch
            foreach ((int start, Func<MonoBehaviour> vehicle, string[] more) in new (int, Func<MonoBehaviour>, string[])[] {
                (2450, () => VehicleSnowMobile.Instance, new[] { "2460 axis Left Stick Y = -1", "2560 axis Left Stick Y = 0", "2560 hold Button0", "2562 press Button3" }),
                (2950, () => VehicleTracked.Instance, new[] { "2960 axis Left Stick Y = -1", "3060 axis Left Stick Y = 0", "3060 hold Button0" }) })
            {
                // Each case replays mission 3 up to its start frame and adds its own lines; all of
                // them fall before start + 300, so the second filter in Play keeps them.
                using (GameRun run = Play(3, Mission3.Where(l => int.Parse(l.Split(' ')[0]) <= start).Concat(more), start + 300))
                {
                    run.Until(start + 250);
                    Vector3 braked = vehicle().transform.position;
                    run.Until(start + 300);
                    // Less than 0.1 of movement in the 50 frames from start + 250 to start + 300
                    // means the vehicle is at rest.
                    Assert.True(Vector3.Distance(braked, vehicle().transform.position) < 0.1f, vehicle().name + " still reversing on the brake");
                    // Only the snowmobile case presses the switch, so the engine check holds only
                    // for it.
                    Assert.True(start != 2450 || VehicleSnowMobile.Instance.engineON, "switched off at speed");
                }
            }
        }

        [Fact]
        public void Chopper_CeilingAndLandingHeight()
        {
            // Take(8) ends on the stick pushed forward at 1300, which stays held until 2980; the
            // switch is then pressed at 2990, 3005 and 3105.
            string[] input = Mission4.Take(8).Concat(new[] { "2980 axis Left Stick Y = 0", "2990 press Button3", "3005 press Button3", "3105 press Button3" }).ToArray();
            using (GameRun run = Play(4, input, 3105))
            {
                run.Until(2200);
                Transform chopper = VehicleChopper.Instance.transform;
                float highest = 0f;
                for (int frame = 2200; frame <= 2980; frame += 20)
                {
                    run.Until(frame);
                    highest = Math.Max(highest, chopper.position.y);
                }
                // With the stick held, the highest point sampled every 20 frames lies between 78
                // and 82, the ceiling.
                Assert.InRange(highest, 78f, 82f);
                // switching off checks the ground under the skids (2.2 m at most) in the frame after the press
                foreach (float height in new[] { 3f, 1.5f })
                {
                    // Time.frameCount picks the target: the first pass runs to 3003, just before
                    // the press at 3005, the second to 3103, just before the press at 3105.
                    run.Until(Time.frameCount < 3003 ? 3003 : 3103);
                    chopper.position = new Vector3(chopper.position.x, height, chopper.position.z);
                    chopper.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    run.Frames(3);
                    // Placed at 3 m with its velocity cleared, the engine stays on; at 1.5 m,
                    // under the 2.2 m limit, it goes off.
                    Assert.Equal(height > 2.2f, VehicleChopper.Instance.engineON);
                }
                // At least one press was refused with the landing message.
                Assert.True(run.Saw("You can't land or switch off here"));
            }
        }

        [Fact]
        public void Chopper_EngineLoopStaysOffWhenSwitchedOffDuringTheSpinUp()
        {
            // Continue on the menu while the rotor spins up ends the mission, which switches the engine off
            using (GameRun run = Play(4, Mission4.Take(7).Append("1600 button Button_Continue"), 1700))
            {
                run.Until(1700);
                Assert.False(VehicleChopper.Instance.engineON);
                // Both the engine flag and the engine's audio loop are off at 1700.
                Assert.False(VehicleChopper.Instance.GetComponent<AudioSource>().isPlaying, "engine loop playing with the engine off");
            }
        }

        [Fact]
        public void NpcCar_YieldsToASirenWithin25Metres()
        {
            using (GameRun run = Play(3, Mission3, 1100))
            {
                run.Until(1100);
                VehicleNpc car = UnityEngine.Object.FindObjectsOfType<VehicleNpc>()[0];
                Vector3 player = PlayerController.Instance.transform.position;
                foreach (float distance in new[] { 26f, 24f })
                {
                    // The avoid timer is reset before each try, so a positive value can only come
                    // from this check.
                    car._sirenCheck_timerToAvoid = 0f;
                    car.transform.position = player + new Vector3(distance, 0f, 0f);
                    car._Check_AvoidPlayerSiren();
                    // The car is placed 26 and then 24 units east of the player and checked
                    // directly; only inside 25 units does it start avoiding.
                    Assert.Equal(distance < 25f, car._sirenCheck_timerToAvoid > 0f);
                }
            }
        }
    }
}
