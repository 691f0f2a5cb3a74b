// Scene "Game", the rescues at the end of missions 3 and 4 (blank art): the cliff with its ledge, ropes and the
// climber of mission 3, the chopper's path to it, the player's special trigger; the skier in the gully of mission 4,
// the vehicles' and the rescue chopper's paths to him; and what the screen shows of them.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The ledge of the cliff north-east of the base: a rock 8 m high, its rope hanging from the north edge.</summary>
        static Vector3 Ledge { get { return Yard + new Vector3(100f, 8f, 170f); } }

        /// <summary>A chat of the mission's dialog box: its text, ended after a few seconds; the player is given back the
        /// state he had, or kept as the chat left him.</summary>
        static GameObject Chat(string name, int text, bool giveBack = true)
        {
            GameObject prefab = Kit.Prefab(name);
            MissionChat chat = prefab.AddComponent<MissionChat>();
            chat._chatTextNumber = text;
            chat.characterName = name;
            chat._autoFinish = true;
            chat._autoFinishTimer = 2f;
            chat._forcePlayerControlable = giveBack;
            return prefab;
        }

        /// <summary>A rope at the ledge's edge, made by a step (the prefab's root stays at the origin): six points from the
        /// ledge over the edge down to the foot of the cliff, or the other way round for climbing up.</summary>
        static GameObject Rope(string name, bool climbUp)
        {
            GameObject group = Kit.Prefab(name);
            Transform rope = At("Rope", group.transform, Ledge.x, Ledge.y, Ledge.z + 5f).transform;
            float[] yz = { 0f, -2.5f, 0f, 0f, -1f, 0.5f, -4f, 1f, -5f, 1f, -8f, 1.5f };
            Transform[] points = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                int k = climbUp ? 5 - i : i;
                points[i] = At("RopePoint" + k, rope, 0f, yz[k * 2], yz[k * 2 + 1]).transform;
            }
            MissionRope script = rope.gameObject.AddComponent<MissionRope>();
            Kit.Set(script, "points", points);
            Kit.Set(script, "climbUp", climbUp);
            return group;
        }

        /// <summary>
        /// Mission 3 goes on after the tracked ride: Karl flies the chopper in to the base, Maria takes her gear off and
        /// boards it with the player; Karl flies them to the cliff, Maria takes the controls, Karl lowers the player on
        /// the winch to the ledge; he runs out to the rope and climbs down, the climber calls, he leaves the rope,
        /// bandages the climber, climbs back up and is taken in again.
        /// </summary>
        static void CliffRescue(MissionBehavior mission)
        {
            const _PlayerProhibitedActions stayIn = _PlayerProhibitedActions.cannotGetOutOfVehicle;
            Transform t = mission.transform;
            WaypointPath(311, 85f, 8f, 125f, 85f, 4f, 134f, 85f, 0.5f, 140f, 85f, 14f, 150f, 95f, 26f, 160f, 100f, 26f, 168f);
            At("CliffLedge", null, Ledge.x, Ledge.y / 2f, Ledge.z).AddComponent<BoxCollider>().size = new Vector3(10f, Ledge.y, 10f);

            Kit.Set(mission, "injuredNpcsAvailable", new[] { People.Hiker() });
            Kit.Set(mission, "injuredNpcsStartPositions", new[] { Spot(t, "ClimberStart", 101f, 0.3f, 179f, 180f) });
            GameObject callOut = Kit.Prefab("ClimberCalling");
            GameObject waving = Figure("ClimberWaving", callOut.transform, Ledge.x + 1f, 0f, Ledge.z + 9f);
            GameObject flare = At("HandFlare", waving.transform, 0f, 1.8f, 0f);
            flare.SetActive(false);
            Kit.Set(waving.AddComponent<MissionNpcCutScene>(), "objsToShowOnAction", new[] { flare });

            List<MissionStep> steps = mission.missionSteps;
            int first = steps.Count;
            steps.AddRange(new[]
            {
                Step("get out at the base", _MissionActions.vehicle_getOut, 9),
                Step("walk to the helipad", _MissionActions.goTo_simple, 10),
                Step("get in the back", _MissionActions.vehicleChopper_enterBackSeat1, 11),
                Step("Karl flies to the cliff", _MissionActions.reachLocation_byChopper, 12, stayIn),
                Step("Maria takes the controls", _MissionActions.waitForCutScene, -1, stayIn),
                Step("down on the winch", _MissionActions.waitForCutScene, -1, stayIn),
                Step("out on the ledge, to the rope", _MissionActions.goTo_simple, 15),
                Step("climb down the rope", _MissionActions.goTo_simple, 16),
                Step("Karl on the radio", _MissionActions.waitForCutScene, -1),
                Step("the climber calls", _MissionActions.waitForCutScene, -1),
                Step("walk to the climber", _MissionActions.goTo_simple, 19),
                Step("bandages", _MissionActions.useItem6, 20),
                Step("climb back up", _MissionActions.goTo_simple, 21),
                Step("back in the chopper", _MissionActions.waitForCutScene, -1, stayIn),
                Step("finish", _MissionActions.FINISH_SUCCESS, -1)
            });
            MissionStep[] s = steps.GetRange(first, steps.Count - first).ToArray();

            s[1]._teamMatesAsDrivers.Add(new MissionStepTeamMateAsDriver { _teamMate = _TeamMateID.teamMate2_Karl, _vehicle = _VehicleType.chopper, _setDriving = true });
            s[1]._vehiclesAiWaypoints.Add(new MissionStepVehicleAiWaypoints { _vehicle = _VehicleType.chopper, _waypoints = "311a313" });
            s[1]._teamMatesAsDrivers.Add(new MissionStepTeamMateAsDriver { _teamMate = _TeamMateID.teamMate1_Maria, _vehicle = _VehicleType.tracked, _setDriving = false });
            s[1]._teamMatesToRepos.Add(new MissionStepTeamMateRepos { _teamMate = _TeamMateID.teamMate1_Maria, _destinyPos = Spot(t, "MariaAtBase", 80f, 1f, 144f) });
            s[1]._destinyMarker = Spot(t, "MarkerHelipad", 82f, 0f, 140f);
            s[1]._chopperOpenRearDoor = true;
            s[2]._teamMatesSetGear.Add(new MissionStepTeamMateGear { _teamMate = _TeamMateID.teamMate1_Maria, _setGear = false });
            s[3]._teamMatesToVehicles.Add(new MissionStepTeamMateToVehicle { _teamMate = _TeamMateID.teamMate1_Maria, _vehiclePosition = _VehicleAnimationType.chopperPassenger });
            s[3]._chopperCloseRearDoor = true;
            s[3]._vehiclesAiWaypoints.Add(new MissionStepVehicleAiWaypoints { _vehicle = _VehicleType.chopper, _waypoints = "314a316" });
            s[3]._destinyMarker = Spot(t, "MarkerCliff", 100f, 26f, 168f);
            s[3]._setMarkerBig = true;
            s[4]._actionObject = Chat("Karl", 13);
            s[4]._teamMatesToHide.Add(new MissionStepTeamMateHide { _teamMate = _TeamMateID.teamMate1_Maria, _hide = true });
            s[4]._teamMatesFakePilotingChopper.Add(new MissionStepTeamMateFakePilot { _teamMate = _TeamMateID.teamMate1_Maria, _showPiloting = true });
            s[5]._actionObject = Chat("Karl", 14);
            s[5]._chopperForceOpenWinchDoor = true;
            s[5]._chopperPlayerOnWinch.Add(new MissionStepChopperPlayerOnWinch { _teamMateOperatingWinch = _TeamMateID.nobody, _putPlayerOnWinch = true });
            s[5]._hideMainPlayerRender = true;
            s[6]._playerOutOfChopperRunning.Add(new MissionStepPlayerOutOfChopper { _putPlayerOut = true, _positionOfPlayer = Spot(t, "LedgeLanding", 100f, 8.2f, 168f) });
            s[6]._destinyMarker = Spot(t, "MarkerRopeTop", 100f, 9f, 172.5f);
            s[6]._jokersObjsToCreate.Add(callOut);
            s[6]._showAcidentScene = true;
            s[7]._jokersObjsToCreate.Add(Rope("RopeDown", false));
            s[7]._destinyMarker = Spot(t, "MarkerRopeFoot", 100f, 1f, 176.5f);
            s[8]._actionObject = Chat("KarlRadio", 17, false);
            s[9]._actionObject = Chat("Climber", 18, false);
            s[10]._destinyMarker = Spot(t, "MarkerClimber", 100.5f, 1f, 178f);
            s[12]._jokersObjsToCreate.Add(Rope("RopeUp", true));
            s[12]._destinyMarker = Spot(t, "MarkerRopeTop", 100f, 9f, 172.5f);
            s[13]._actionObject = Chat("KarlWinch", 22);
            s[13]._playerOutOfChopperRunning.Add(new MissionStepPlayerOutOfChopper { _putPlayerOut = false });
            s[13]._chopperShowInjuredOnWinch = true;
            RescueView();
        }

        /// <summary>Waypoints "waypoint_N" under WaypointsX, numbered from the first on, at these places in the yard (x, y, z
        /// each).</summary>
        static void WaypointPath(int first, params float[] xyz)
        {
            Transform paths = GameObject.Find("WaypointsX").transform;
            for (int i = 0; i < xyz.Length / 3; i++) At("waypoint_" + (first + i), paths, Yard.x + xyz[i * 3], xyz[i * 3 + 1], xyz[i * 3 + 2]).tag = "Waypoint";
        }

        /// <summary>
        /// Mission 4 goes on after the landing at the base: a skier lies in the gully to the north. The player takes his
        /// gear, hooks the stretcher cart to the snowmobile and rides in it while Karl drives the snowmobile and Maria the
        /// ATV along their waypoints; he walks to the skier and picks him up while the rescue chopper flies in and lowers
        /// its rope stretcher; he lays the skier on it and the chopper winches him up.
        /// </summary>
        static void GullyRescue(MissionBehavior mission)
        {
            const _PlayerProhibitedActions noATV = _PlayerProhibitedActions.cannotUseATV, noSnowMobile = _PlayerProhibitedActions.cannotUseSnowMobile,
                noTracked = _PlayerProhibitedActions.cannotUseTracked, stayIn = _PlayerProhibitedActions.cannotGetOutOfVehicle;
            Transform t = mission.transform;
            WaypointPath(321, -44f, 0f, 60f, -46f, 0f, 72f, -46f, 0f, 84f);
            WaypointPath(331, -50f, 0f, 60f, -53f, 0f, 72f, -54f, 0f, 82f);
            WaypointPath(341, -10f, 25f, 130f, -20f, 10f, 91.2f, -47f, 10f, 91.2f);
            Kit.Set(mission, "injuredNpcsAvailable", new[] { People.Hiker() });
            Kit.Set(mission, "injuredNpcsStartPositions", new[] { Spot(t, "SkierStart", -45f, 0.3f, 90.5f, 180f) });
            GameObject rescueChopper = CutSceneChopper("341a343", 90f);
            rescueChopper.GetComponent<VehicleChopperCutScene>()._teamMateOnWinch = (int)_TeamMateID.teamMate3_Sepp;

            List<MissionStep> steps = mission.missionSteps;
            int first = steps.Count;
            steps.AddRange(new[]
            {
                Step("hook the snowmobile's cart", _MissionActions.connectStretcherTo_SnowMobile, 11),
                Step("Karl drives, get in the cart", _MissionActions.vehicleSnowMobile_enterBackSeat1, 12, noATV, noSnowMobile, noTracked),
                Step("ride to the gully", _MissionActions.reachLocation_bySnowMobile, 13, stayIn),
                Step("get out of the cart", _MissionActions.vehicle_getOut, 14),
                Step("walk to the skier", _MissionActions.goTo_simple, 15),
                Step("pick up the skier", _MissionActions.useItem0, 16),
                Step("onto the rope stretcher", _MissionActions.putNpc_onChopper, 17),
                Step("finish", _MissionActions.FINISH_SUCCESS, -1)
            });
            MissionStep[] s = steps.GetRange(first, steps.Count - first).ToArray();
            s[0]._autoEquipGearQUICK = true;
            s[0]._teamMatesOffVehicles.Add(new MissionStepTeamMateOffVehicle { _teamMate = _TeamMateID.teamMate1_Maria, _exitPosition = Spot(t, "MariaOut", -40f, 1f, 37f) });
            s[1]._teamMatesAsDrivers.Add(new MissionStepTeamMateAsDriver { _teamMate = _TeamMateID.teamMate2_Karl, _vehicle = _VehicleType.snowMobile, _setDriving = true });
            s[1]._teamMatesAsDrivers.Add(new MissionStepTeamMateAsDriver { _teamMate = _TeamMateID.teamMate1_Maria, _vehicle = _VehicleType.atv, _setDriving = true });
            s[2]._vehiclesAiWaypoints.Add(new MissionStepVehicleAiWaypoints { _vehicle = _VehicleType.snowMobile, _waypoints = "321a323" });
            s[2]._vehiclesAiWaypoints.Add(new MissionStepVehicleAiWaypoints { _vehicle = _VehicleType.atv, _waypoints = "331a333" });
            s[2]._destinyMarker = Spot(t, "MarkerGully", -46f, 0f, 84f);
            s[2]._showAcidentScene = true;
            s[3]._actionObject = rescueChopper;
            s[3]._chopperWinch.Add(new MissionStepChopperWinch { _vehicle = _VehicleType.choperFake, _useWinch = true });
            s[4]._destinyMarker = Spot(t, "MarkerSkier", -45f, 0f, 88.5f);
            s[7]._chopperWinch.Add(new MissionStepChopperWinch { _vehicle = _VehicleType.choperFake, _useWinch = false });
        }

        /// <summary>What the screen shows of the rescue: the player on a rope, the climber's call, the chopper's pilots and
        /// rear doors, the team mates' gear and whether they are seen.</summary>
        static void RescueView()
        {
            ViewReport view = Kit.Obj("RescueView").AddComponent<ViewReport>();
            view.Watch("player rope", () =>
            {
                PlayerController p = PlayerController.Instance;
                string on = p.transform.parent != null && p.transform.parent.GetComponent<MissionRope>() != null ? "on the rope" : "off";
                return p._ropes_movingThrough ? on + ", going " + (p._ropes_moveOrder == 0 ? "down" : "up") + " to point " + p._ropes_nextPosToMove : on;
            });
            view.Watch("player special trigger", () => OnOff(PlayerTriggerSpecial.Instance.GetComponent<Collider>().enabled));
            view.Watch("climber cut-scene", () => MissionNpcCutScene.Instance == null ? "-" : ((GameObject[])Kit.Get(MissionNpcCutScene.Instance, "objsToShowOnAction"))[0].activeSelf ? "waving a flare" : "waiting");
            view.Watch("chopper pilots", () => string.Join(" ", System.Array.ConvertAll(System.Array.FindAll((GameObject[])Kit.Get(VehicleChopper.Instance, "_teamMatesDriving"), d => d.activeSelf), d => d.name)));
            view.Watch("chopper rear doors", () => Mathf.Abs(Mathf.DeltaAngle(0f, VehicleChopper.Instance._rearDoorLeft.localEulerAngles.y)) > 50f ? "open" : "closed");
            string[] names = { "Maria", "Karl" };
            for (int i = 0; i < names.Length; i++)
            {
                int k = i;
                view.Watch(names[i] + " looks", () =>
                {
                    NpcTeamMateController mate = MissionBehavior.Instance.teamMatesInMission[k].GetComponent<NpcTeamMateController>();
                    return (mate.transform.Find("Geared").gameObject.activeSelf ? "geared" : "casual") + (mate._renderersCharacter[0].enabled ? "" : ", hidden");
                });
            }
        }

        /// <summary>The player's special trigger (PlayerTriggerSpecial): a box around him that meets the markers while he
        /// hangs from a rope; its body moves with him.</summary>
        static void PlayerSpecialTrigger()
        {
            GameObject special = At("TriggerSpecial", GameScene.player.transform, 0f, 0f, 0f);
            BoxCollider box = special.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 1f);
            special.AddComponent<Rigidbody>().isKinematic = true;
            special.AddComponent<PlayerTriggerSpecial>();
        }
    }
}
