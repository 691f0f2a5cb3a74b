// Scene "Game", its people (blank art): the player's items, the team mates and dogs, the injured hiker and the team
// mates' stretcher, the hut door, the dialog box, the cut-scene camera and fake player, the waypoints, the cliffs, the
// controller help of the pause menu, mission 2, and the view (ViewReport, also used by GameVehicles): what the screen
// shows of them, printed as text.
using System;
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The team mates and dogs, in _TeamMateID order (Maria, Karl, Sepp, dog 1, dog 2): the prefabs the
        /// missions place.</summary>
        public static GameObject[] TeamMatePrefabs;

        /// <summary>
        /// Scenes calls this partial hook when the Game scene is built, and all the work happens in
        /// People.Build.
        /// </summary>
        static partial void GamePeople() { People.Build(); }

        /// <summary>
        /// Builds the Game scene's characters, props, menus and mission 2 in one pass. Almost every
        /// builder also registers text watches on the shared ViewReport, so what these objects show
        /// on screen is printed as the game runs.
        /// </summary>
        static class People
        {
            /// <summary>The old hut of mission 2, west of the town.</summary>
            static readonly Vector3 Hut = new Vector3(-80f, 0f, 0f);
            /// <summary>
            /// This is the single report that every builder below registers with. Build creates it
            /// first, because a builder that ran before it would call Watch on null.
            /// </summary>
            static ViewReport view;

            internal static void Build()
            {
                // Creating the report must come before the other builders, since each of them
                // calls view.Watch.
                view = Kit.Obj("View").AddComponent<ViewReport>();
                // The array order matters: Mission2's names array and its "Dog1 does" watch (slot
                // 3) read team mates by the same positions. Humans get a 1.8 m body and dogs a 0.7
                // m one, and TeamMate uses that height to tell them apart.
                TeamMatePrefabs = new[] { TeamMate("Maria", _TeamMateID.teamMate1_Maria, 1.8f), TeamMate("Karl", _TeamMateID.teamMate2_Karl, 1.8f),
                    TeamMate("Sepp", _TeamMateID.teamMate3_Sepp, 1.8f), TeamMate("Dog1", _TeamMateID.dog1, 0.7f), TeamMate("Dog2", _TeamMateID.dog2, 0.7f) };
                // PlayerParts needs GameScene.player, the main camera and the HUD to exist
                // already.
                PlayerParts(GameScene.player);
                Door();
                DialogBox();
                FakePlayer();
                Waypoints();
                Cliffs();
                ControlsHelp();
                SceneGame game = GameScene.sceneGame;
                game._missionRandom_teamMatesAvailable = TeamMatePrefabs;
                // Each team mate gets a random-mission start beside the player's start, offset 2 +
                // its index metres along x and 1 m up. Maria (index 0) stands 2 m away and Dog2
                // (index 4) 6 m away. IndexOf works here because the five prefabs are distinct
                // objects.
                game._missionRandom_teamMatesStartPositions = Array.ConvertAll(TeamMatePrefabs, m =>
                    Spot(m.name + "RandomStart", null, game._missionRandom_playerStartPosition.position + new Vector3(2f + Array.IndexOf(TeamMatePrefabs, m), 1f, 0f)));
                // Slot 1 holds mission 2, whose data sets ID 2.
                GameScene.missions[1] = Mission2();
            }

            // ------------------------------------------------------------ characters

            static Transform Spot(string name, Transform parent, Vector3 position, float heading = 0f)
            {
                // Creates an empty object placed at a world position. The heading is a turn about
                // the vertical axis only, so 180 faces -z.
                Transform t = Kit.Obj(name, parent).transform;
                t.position = position;
                t.rotation = Quaternion.Euler(0f, heading, 0f);
                return t;
            }

            /// <summary>A walking character's body: its controller (the root at the middle of the capsule) and the
            /// footsteps, before the script that starts them.</summary>
            static AudioFootSteps Body(GameObject root, float height)
            {
                // The root becomes the capsule's middle, which is why Models lowers the meshes by
                // half the height.
                CharacterController controller = root.AddComponent<CharacterController>();
                controller.height = height;
                controller.radius = 0.3f;
                AudioSource source = Source(root, new AudioClip("footsteps", 0.6f));
                // This returns the footsteps component, so the caller can hand it to its own
                // controller through Kit.Set.
                AudioFootSteps steps = root.AddComponent<AudioFootSteps>();
                steps.audioSource = source;
                return steps;
            }

            /// <summary>The two models of a character, casual and geared, each with its Animator and renderer.</summary>
            static CharacterAnimation[] Models(Transform root, float height)
            {
                // Slot 0 is the casual model and slot 1 the geared one. TeamMate relies on this
                // order when it fills _renderersCharacter.
                CharacterAnimation[] models = new CharacterAnimation[2];
                string[] names = { "Casual", "Geared" };
                for (int i = 0; i < 2; i++)
                {
                    // Each model is lowered by half the height so its origin sits at the capsule's
                    // bottom. A 1.8 m character's models sit 0.9 m below the root.
                    GameObject model = Kit.Obj(names[i], root, new Vector3(0f, -height / 2f, 0f));
                    model.AddComponent<Animator>();
                    model.AddComponent<MeshRenderer>();
                    models[i] = model.AddComponent<CharacterAnimation>();
                }
                return models;
            }

            /// <summary>
            /// Only height separates humans from dogs. Above 1 m the character starts geared, and
            /// below 1 m it gets the digging particles.
            /// </summary>
            static GameObject TeamMate(string name, _TeamMateID id, float height)
            {
                GameObject root = Kit.Prefab(name);
                root.tag = "TeamMate";
                AudioFootSteps steps = Body(root, height);
                NpcTeamMateController npc = root.AddComponent<NpcTeamMateController>();
                npc._teamMateID = id;
                // Maria, Karl and Sepp (1.8) start geared, and the two dogs (0.7) do not.
                npc.startGeared = height > 1f;
                CharacterAnimation[] models = Models(root.transform, height);
                Kit.Set(npc, "myAnimations", models);
                Kit.Set(npc, "audioFootSteps", steps);
                npc._renderersCharacter = new Renderer[] { models[0].GetComponent<Renderer>(), models[1].GetComponent<Renderer>() };
                npc._camCutScene = Kit.Obj("CamCutScene", root.transform, new Vector3(0f, height * 0.4f, 0f)).transform;
                npc._lockCamPosition = Kit.Obj("LockCam", root.transform, new Vector3(0f, height * 0.4f, 1.2f)).transform;
                npc._lockCamPosition.localRotation = Quaternion.Euler(0f, 180f, 0f);
                // The sitting lock point stays at root height, 0 instead of 0.4 times the height,
                // but keeps the same 1.2 m forward offset.
                npc._lockCamPositionSIT = Kit.Obj("LockCamSit", root.transform, new Vector3(0f, 0f, 1.2f)).transform;
                npc._lockCamPositionSIT.localRotation = Quaternion.Euler(0f, 180f, 0f);
                if (height < 1f)
                {
                    // Only the dogs get the particle object. The "Dog1 does" watch reads
                    // _dogParticles, so for a human that watch would fail and print "-".
                    GameObject particles = Kit.Obj("DiggingParticles", root.transform);
                    particles.AddComponent<ParticleSystem>();
                    Kit.Set(npc, "_dogParticles", particles);
                }
                return root;
            }

            /// <summary>Beyond the player's basics: the flare the signal pistol fires, the cliff culling around the player,
            /// the head bob of the game camera; and what the screen shows of them.</summary>
            static void PlayerParts(PlayerController player)
            {
                GameObject flare = Kit.Prefab("SignalFlare");
                flare.AddComponent<ParticleSystem>();
                // The signal pistol's effects take a one-element array holding the flare prefab.
                Kit.Set(player, "_signalPistolFx", new[] { flare });
                player.gameObject.AddComponent<BACKhide>();
                Camera camera = GameScene.mainCamera;
                CamBob bob = camera.gameObject.AddComponent<CamBob>();
                bob._forceNonUse = false;
                // The bob's midpoint is the camera's local height at build time. Moving the camera
                // after this point leaves the bob centred on the old height.
                Kit.Set(bob, "midpoint", camera.transform.localPosition.y);

                CharacterController body = player.GetComponent<CharacterController>();
                // The footsteps source is taken from the player's own audioFootSteps field, not
                // from a new one, so the footsteps watch hears the real player.
                AudioSource steps = ((AudioFootSteps)Kit.Get(player, "audioFootSteps")).audioSource;
                List<ItemVisual> items = (List<ItemVisual>)Kit.Get(player, "itemsObjs");
                Image icon = (Image)Kit.Get(GameScene.hud, "_itemPicture");
                CameraManager cameras = camera.GetComponentInParent<CameraManager>();
                // The heading is rounded to the nearest 10 degrees. For example, a yaw of 87 gives
                // 8.7, which rounds to 9 and prints as 90.
                view.Watch("player", () => Place(player.transform) + (body.isGrounded ? " on the ground" : " in the air")
                    + ", heading " + Mathf.RoundToInt(player.transform.eulerAngles.y / 10f) * 10);
                // A pitch above 1 counts as running. Any pitch at or below 1 while the sound plays
                // counts as walking.
                view.Watch("footsteps", () => steps.isPlaying ? (steps.pitch > 1f ? "running" : "walking") : "quiet");
                view.Watch("gear", () => CharacterManager.Instance._isCharacterGearEquipped ? "on" : "off");
                // This lists the names of items whose first visual object is active, separated by
                // spaces. It gives an empty string when nothing is in hand.
                view.Watch("in hand", () => string.Join(" ", items.FindAll(i => i.itemVisualObj[0].activeSelf).ConvertAll(i => i.itemVisualObj[0].name)));
                view.Watch("HUD item icon", () => icon.sprite.texture.name);
                // Each active tool adds its name followed by a space, so two tools at once print
                // side by side.
                view.Watch("item in use", () => (player._usingBinoculars ? "binoculars " : "") + (player._usingSignalPistol ? "signal pistol " : "")
                    + (player._usingRadio ? "radio " : "") + (player._usingSearchTool ? "search tool" : ""));
                // The mode comes from CameraMode, and the place is that of the CameraManager's
                // transform, which is the camera's parent, not the camera itself.
                view.Watch("camera", () => CameraMode(cameras) + " at " + Place(cameras.transform));
                view.Watch("camera view", () => Mathf.RoundToInt(camera.fieldOfView) + " degrees" + (camera.GetComponent<CameraShake>() != null ? ", shaking" : ""));
                view.Watch("minimap", () => ((GameObject)Kit.Get(MiniMap.Instance, "mapObj")).activeSelf ? "shown" : "hidden");
                view.Watch("lamp", () => ((GameObject)Kit.Get(cameras, "_playerFlashLight")).activeSelf ? "on" : "off");
                // This finds the first fired flare by its clone name. While no flare exists the
                // lookup throws, and ViewReport prints "-".
                view.Watch("flare", () => Place(GameObject.Find("SignalFlare(Clone)").transform));
                view.Watch("sound effect", () => ((AudioSource)Kit.Get(SoundManager.Instance, "sfxSource")).isPlaying ? "playing" : "quiet");
            }

            /// <summary>
            /// The checks run in a fixed order: the mission cut-scene wins over a locked target,
            /// which wins over orbit, first person and third person. When no flag is set the result
            /// falls back to "cut-scene". Driving only prefixes the last three.
            /// </summary>
            static string CameraMode(CameraManager cameras)
            {
                // While a mission cut-scene runs, the camera counts as looking at the fake player
                // when its forward axis is within 20 degrees of the direction to him.
                if ((bool)Kit.Get(cameras, "_missionCutScene"))
                    return "mission cut-scene" + (Vector3.Angle(cameras._cameraTransform.forward, PlayerCutSceneControl.Instance.transform.position
                        - cameras._cameraTransform.position) < 20f ? ", looking at the fake player" : "");
                if (cameras._fixedTargetOn) return "locked on " + cameras._fixedTarget_playerTarget.name;
                string driving = (bool)Kit.Get(cameras, "drivingMode") ? "driving, " : "";
                if ((bool)Kit.Get(cameras, "_orbitCamActivated")) return driving + "orbit";
                if (cameras._fpsMode) return driving + "first person";
                return (bool)Kit.Get(cameras, "tpsMode") ? driving + "third person" : "cut-scene";
            }

            // ------------------------------------------------------------ the hut and the cut-scenes

            /// <summary>The hut door: its leaf (tagged "Door") turns on a hinge at its left edge.</summary>
            static void Door()
            {
                // The hinge stands 1 m west of the door's centre. The leaf is placed 1 m along the
                // hinge's x axis, so with its 2 m width its left edge lies on the hinge.
                Transform hinge = Spot("HutDoorHinge", null, Hut + new Vector3(-1f, 0f, 10f));
                GameObject door = Kit.Obj("HutDoor", hinge, new Vector3(1f, 1f, 0f), "Door");
                door.AddComponent<BoxCollider>().size = new Vector3(2f, 2.2f, 0.1f);
                // DoorHandle turns the hinge, not the leaf, which is why the watch reads the
                // hinge's angle.
                Kit.Set(door.AddComponent<DoorHandle>(), "doorHinge", hinge);
                view.Watch("hut door", () =>
                {
                    // The angle is folded into -180..180 and rounded to a multiple of 45. For
                    // example, 300 becomes -60, then -1.33, which rounds to -1 and gives -45. A
                    // value of 350 becomes -10 and rounds to 0, which reads as closed.
                    int angle = Mathf.RoundToInt(Mathf.DeltaAngle(0f, hinge.localEulerAngles.y) / 45f) * 45;
                    // The point 1 m along the leaf's own x axis shows which side the leaf swung
                    // to. If that point's z is past the hinge's z, the door is reported open to
                    // the north.
                    return angle == 0 ? "closed" : "open " + angle + " degrees, to the " + (door.transform.TransformPoint(1f, 0f, 0f).z > hinge.position.z ? "north" : "south");
                });
            }

            /// <summary>The dialog box the chats write in: tagged "DialogSystem", its text box "Dialog_Background" hidden
            /// until a chat shows it.</summary>
            static void DialogBox()
            {
                GameObject dialog = Kit.UIObj("DialogSystem", GameScene.hud.transform);
                // The tag is the only link to the chats, through the "DialogSystem" tag named in
                // the summary.
                dialog.tag = "DialogSystem";
                GameObject background = Kit.UIObj("Dialog_Background", dialog.transform);
                background.AddComponent<Text>();
                // The text box starts hidden, and the summary says a chat shows it.
                background.SetActive(false);
            }

            /// <summary>The stand-in of the player in cut-scenes, hidden until a step shows it.</summary>
            static void FakePlayer()
            {
                // The fake player starts at the same place the briefing later moves it to
                // (FakePlayerStart, 6 m west of the hut).
                GameObject root = Kit.Obj("FakePlayer", null, Hut + new Vector3(-6f, 1f, 0f));
                AudioFootSteps steps = Body(root, 1.8f);
                CharacterAnimation[] models = Models(root.transform, 1.8f);
                PlayerCutSceneControl fake = root.AddComponent<PlayerCutSceneControl>();
                Kit.Set(fake, "myAnimations", models);
                Kit.Set(fake, "audioFootSteps", steps);
                // The watch reads PlayerCutSceneControl.Instance rather than this root, and
                // reports only the first child renderer's enabled flag.
                view.Watch("fake player", () => Place(PlayerCutSceneControl.Instance.transform) + (PlayerCutSceneControl.Instance.GetComponentInChildren<Renderer>().enabled ? " shown" : " hidden"));
            }

            /// <summary>waypoint_1..14 of the people: 1-8 a line north beside the hut (4 off to the side), 9-11 the fake
            /// player's walk, 12-14 the dog's search towards the hiker.</summary>
            static void Waypoints()
            {
                Transform parent = Kit.Obj("WaypointsPeople").transform;
                // The array holds x,z pairs relative to the hut, and pair i becomes
                // waypoint_(i+1). There are 14 pairs, so waypoint_1..14. For example, waypoint_1
                // is at Hut + (3, 0.9, 3) and waypoint_4 at Hut + (10, 0.9, 9), off the line.
                float[] xz = { 3f, 3f, 3f, 5f, 3f, 7f, 10f, 9f, 3f, 9f, 3f, 15f, 3f, 13f, 3f, 11f,
                    -6f, 4f, -6f, 8f, -4f, 10f, 4f, 22f, 6f, 26f, 7f, 29f };
                for (int i = 0; i < xz.Length / 2; i++) Spot("waypoint_" + (i + 1), parent, Hut + new Vector3(xz[i * 2], 0.9f, xz[i * 2 + 1]));
            }

            /// <summary>24 cliffs tagged "cliff" along the valley west of the hut, 4 m apart; each shows its rock (its
            /// first child) while BACKhide counts it among the 20 nearest.</summary>
            static void Cliffs()
            {
                List<GameObject> rocks = new List<GameObject>();
                // The cliffs stand at x = Hut - 12 and run from z = -20 to -20 + 23 * 4 = 72.
                for (int i = 0; i < 24; i++)
                {
                    GameObject cliff = Kit.Obj("cliff_" + i, null, Hut + new Vector3(-12f, 0f, -20f + i * 4f), "cliff");
                    cliff.AddComponent<Hideobjects>();
                    // The rock is the cliff's only child, so it is also its first child, the one
                    // the summary says is shown or hidden.
                    rocks.Add(Kit.Obj("Rock", cliff.transform));
                }
                // This lists the names of the cliffs whose rock is inactive, and gives an empty
                // string when all are shown.
                view.Watch("cliffs hidden", () => string.Join(" ", rocks.FindAll(r => !r.activeSelf).ConvertAll(r => r.transform.parent.name)));
            }

            // ------------------------------------------------------------ controller help

            /// <summary>The pause menu's controls button and the help window it opens: pages of the controller's
            /// pictures (ControllerUI), its button glyphs (SpriteAssetChanger), a back button, focus kept for pads.</summary>
            static void ControlsHelp()
            {
                Transform pause = ((GameObject)Kit.Get(GameScene.sceneGame, "pauseMenu")).transform;
                // The "selected" watch reads EventSystem.current, so an EventSystem has to exist
                // in the scene.
                Kit.Obj("EventSystem").AddComponent<EventSystem>();
                GameObject buttons = Kit.UIObj("ControlsMenu", pause);
                GameObject window = Kit.UIObj("ControlsHelp", buttons.transform);
                // The help window starts closed. The open button's listener and the back button's
                // listener are its only show and hide in this code.
                window.SetActive(false);
                Button open = UIButton("Button_Controls", buttons.transform, () => window.SetActive(true));
                open.gameObject.AddComponent<ButtonSelect>();
                // The refocus order holds only the open button.
                buttons.AddComponent<ControllerRefocus>().InitButtonOrder = new[] { open.gameObject };

                window.AddComponent<Animator>();
                Backbutton back = window.AddComponent<Backbutton>();
                Kit.Set(back, "animationControllerMainMenu", window.AddComponent<AnimationController>());
                back.Returnbutton = UIButton("Button_Back", window.transform, () => window.SetActive(false));
                // HighlightButton is the open button, which is meant to get focus back when the
                // help window closes.
                back.HighlightButton = open;

                ControllerUI pages = window.AddComponent<ControllerUI>();
                // Both dot sprites cut a 512 x 512 rectangle from their texture with the pivot at
                // the bottom-left corner. This only works if the textures are at least that large.
                Kit.Set(pages, "ActivePointImage", Sprite.Create(Kit.Tex("dot_active"), new Rect(0, 0, 512, 512), Vector2.zero));
                Kit.Set(pages, "InActivePointImage", Sprite.Create(Kit.Tex("dot"), new Rect(0, 0, 512, 512), Vector2.zero));
                Kit.Set(pages, "LeftArrow", Kit.UIObj("LeftArrow", window.transform));
                Kit.Set(pages, "RightArrow", Kit.UIObj("RightArrow", window.transform));
                List<GameObject> all = new List<GameObject>();
                // There are five pads with three pages each, 15 page objects in all. Each pad's
                // pages go to that pad's list on ControllerUI, and all of them go to "all" for the
                // page watch.
                foreach (string pad in new[] { "Pc", "PS4", "XBox", "Switch", "SwitchProController" })
                {
                    List<GameObject> list = (List<GameObject>)Kit.Get(pages, "controllerImages" + pad);
                    for (int i = 1; i <= 3; i++) list.Add(Kit.UIObj(pad + "_Page" + i, window.transform));
                    all.AddRange(list);
                }
                List<Image> dots = (List<Image>)Kit.Get(pages, "selectionElements");
                // One dot is added for each page number, three in all, shared by every pad.
                for (int i = 1; i <= 3; i++) dots.Add(Kit.UIObj("Dot" + i, window.transform).AddComponent<Image>());

                TextMeshProUGUI hint = Kit.UIObj("HelpText", window.transform).AddComponent<TextMeshProUGUI>();
                SpriteAssetChanger glyphs = window.AddComponent<SpriteAssetChanger>();
                // The glyph changer swaps sprite assets on the hint text. The glyphs watch reads
                // that hint text's spriteAsset name, one of the four names below.
                glyphs.tmpText = new[] { hint };
                glyphs.SpriteAssetPc = Glyphs("Glyphs_PC");
                glyphs.SpriteAssetPS4 = Glyphs("Glyphs_PS4");
                glyphs.SpriteAssetXboxOne = Glyphs("Glyphs_XboxOne");
                glyphs.SpriteAssetSwitch = Glyphs("Glyphs_Switch");

                GameObject keys = Kit.UIObj("KeyboardKeys", window.transform);
                keys.AddComponent<PlatformEnabler>();
                PlatformEnabler console = Kit.UIObj("ConsoleNotice", window.transform).AddComponent<PlatformEnabler>();
                // Only the console notice has its Pc status set to Disabled. The keyboard keys
                // keep PlatformEnabler's defaults.
                console.Pc = PlatformEnabler.Status.Disabled;

                view.Watch("controls page", () => window.activeInHierarchy ? string.Join(" ", all.FindAll(p => p.activeSelf).ConvertAll(p => p.name)) : "closed");
                // The two notes are joined without a separator. With both on, the result is
                // "keyboard keys console notice", and with neither it is an empty string.
                view.Watch("controls notes", () => window.activeInHierarchy ? (keys.activeSelf ? "keyboard keys" : "") + (console.gameObject.activeSelf ? " console notice" : "") : "closed");
                view.Watch("controls glyphs", () => window.activeInHierarchy ? hint.spriteAsset.name : "closed");
                view.Watch("selected", () => EventSystem.current.currentSelectedGameObject == null ? "nothing" : EventSystem.current.currentSelectedGameObject.name);
            }

            /// <summary>
            /// This makes an empty sprite asset whose only use here is its name, which the glyphs
            /// watch prints.
            /// </summary>
            static TMP_SpriteAsset Glyphs(string name)
            {
                return new TMP_SpriteAsset { name = name };
            }

            // ------------------------------------------------------------ mission 2

            static MissionStepTeamMateWaypoints Walk(_TeamMateID who, string path, float delay = 0f)
            {
                // The delay goes to _delayMove. Karl's door walk passes 1.5 so he sets off after
                // Maria on the same path.
                return new MissionStepTeamMateWaypoints { _teamMate = who, _waypoints = path, _delayMove = delay };
            }

            /// <summary>Mission 2, the old hut: Maria's briefing (a chat while the camera flies over the fake player), the
            /// gear, through the hut door to a marker with Maria and Karl walking beside, the signal pistol, the radio and the
            /// search tool, the dog following, staying and searching, Maria riding the stretcher cart to the hiker the dog
            /// found, bandages for the hiker, carrying the hiker to the team mates' stretcher.</summary>
            static GameObject Mission2()
            {
                GameObject root = Kit.Prefab("Mission2");
                Transform t = root.transform;
                MissionBehavior mission = root.AddComponent<MissionBehavior>();
                // The mission's data is filled through the object Kit.Get returns from
                // MissionBehavior's missionData field.
                MissionData data = (MissionData)Kit.Get(mission, "missionData");
                data._SetID(2);
                data._SetMissionName("The old hut");
                Kit.Set(data, "dayTime", _DayTime.morning);
                Kit.Set(data, "climateSnow", _ClimateCondition.snow20);
                // The English text file comes first and the German one second.
                Kit.Set(mission, "file_languages", new[] { Kit.Text("Missions/Mission2_English.xml"), Kit.Text("Missions/Mission2_German.xml") });
                Kit.Set(mission, "playerStartPosition", Spot("PlayerStart", t, Hut + new Vector3(0f, 1f, 0f)));
                Kit.Set(mission, "camStartPosition", Spot("CamStart", t, Hut + new Vector3(0f, 3f, -6f)));
                Kit.Set(mission, "cameraPlaceToPutGearEquipment", Spot("CamGear", t, Hut + new Vector3(0f, 1.6f, 3f), 180f));
                // There are five x offsets from the hut, one start per entry of TeamMatePrefabs:
                // three east of the hut and two west.
                float[] starts = { 2f, 3f, 4f, -2f, -3f };
                Transform[] startSpots = new Transform[starts.Length];
                for (int i = 0; i < starts.Length; i++) startSpots[i] = Spot("TeamMateStart" + i, t, Hut + new Vector3(starts[i], 1f, 0f));
                GameObject[] vehicles = PlayerVehicles();
                // This holds one x,z pair per vehicle slot, so slot i uses parking[2i] and
                // parking[2i+1]. For example, slot 0 parks at Hut + (-4, 0.3, 6). A null slot gets
                // no spot and does not spawn on start.
                float[] parking = { -4f, 6f, 9f, 26f, 16f, -10f, 22f, -10f, 0f, 0f, 30f, -10f, 44f, -10f };
                Transform[] parkingSpots = new Transform[vehicles.Length];
                for (int i = 0; i < vehicles.Length; i++)
                    if (vehicles[i] != null) parkingSpots[i] = Spot(vehicles[i].name + "Start", t, Hut + new Vector3(parking[i * 2], 0.3f, parking[i * 2 + 1]));
                Kit.Set(mission, "vehicles", vehicles);
                Kit.Set(mission, "vehiclesSpawnOnStart", Array.ConvertAll(vehicles, v => v != null));
                Kit.Set(mission, "vehiclesStartPositions", parkingSpots);
                Kit.Set(mission, "teamMatesAvailable", TeamMatePrefabs);
                Kit.Set(mission, "teamMatesStartPositions", startSpots);
                Kit.Set(mission, "injuredNpcsAvailable", new[] { Hiker() });
                Kit.Set(mission, "injuredNpcsStartPositions", new[] { Spot("HikerStart", t, Hut + new Vector3(6f, 0.3f, 31f), -90f) });

                // The steps are set up below by list position, so briefing is 0, through the door
                // is 2, up the slope is 6, follow the dog is 10, Maria on the cart is 11 and to
                // the hiker is 12. Inserting or removing a step shifts those indices.
                List<MissionStep> steps = new List<MissionStep>
                {
                    Step("briefing", _MissionActions.waitForCutScene, -1),
                    Step("gear on", _MissionActions.getEquipmentFromCabinet, 1),
                    Step("through the door", _MissionActions.goTo_simple, 2),
                    Step("signal pistol", _MissionActions.useItem2, 3),
                    Step("radio", _MissionActions.useItem10, 4),
                    Step("search tool", _MissionActions.useItem3, 5),
                    Step("up the slope", _MissionActions.goTo_simple, 6),
                    Step("dog follows", _MissionActions.dog1_Following, 7),
                    Step("dog stays", _MissionActions.dog1_StopFollowing, 8),
                    Step("dog searches", _MissionActions.dogSearchNpc, 9),
                    Step("follow the dog", _MissionActions.waitForDogSearch, 10),
                    Step("Maria on the cart", _MissionActions.teamMate_boardInBackSeat, 11),
                    Step("to the hiker", _MissionActions.goTo_simple, 12),
                    Step("bandages", _MissionActions.useItem6, 13),
                    Step("pick up the hiker", _MissionActions.useItem0, 14),
                    Step("onto the stretcher", _MissionActions.putNpc_onTeamMateStretcher, 15),
                    Step("finish", _MissionActions.FINISH_SUCCESS, -1)
                };
                MissionStep briefing = steps[0];
                briefing._actionObject = Chat();
                briefing._camMissionCutScene = CutSceneCamera();
                // The briefing first moves the fake player to FakePlayerStart. It then starts his
                // walk, hides the real player, shows the fake one and shakes the camera for the
                // cut-scene.
                briefing._teamMatesToRepos.Add(new MissionStepTeamMateRepos { _teamMate = _TeamMateID.fakePlayerForCutScene, _destinyPos = Spot("FakePlayerStart", t, Hut + new Vector3(-6f, 1f, 0f)) });
                briefing._teamMatesWaypoints.Add(Walk(_TeamMateID.fakePlayerForCutScene, "9a11"));
                briefing._hideMainPlayerRender = true;
                briefing._showFakePlayerRender = true;
                briefing._makeCameraShake = true;
                steps[1]._autoEquipGear = true;
                steps[2]._destinyMarker = Spot("MarkerHut", t, Hut + new Vector3(0f, 0f, 14f));
                // Maria and Karl share one waypoint path through the door, and Karl follows 1.5 s
                // later.
                steps[2]._teamMatesWaypoints.Add(Walk(_TeamMateID.teamMate1_Maria, "1a3,5,8r6"));
                steps[2]._teamMatesWaypoints.Add(Walk(_TeamMateID.teamMate2_Karl, "1a3,5,8r6", 1.5f));
                steps[6]._destinyMarker = Spot("MarkerSlope", t, Hut + new Vector3(0f, 0f, 18f));
                steps[10]._teamMatesWaypoints.Add(Walk(_TeamMateID.dog1, "12a14"));
                // During the follow-the-dog step, Dog1 walks its path with the sniffing action,
                // and the accident scene is shown.
                steps[10]._dogsActions.Add(new MissionStepDogAction { _teamMate = _TeamMateID.dog1, _dogAction = _DogAction.sniffing });
                steps[10]._showAcidentScene = true;
                steps[11]._teamMatesToVehicles.Add(new MissionStepTeamMateToVehicle { _teamMate = _TeamMateID.teamMate1_Maria, _vehiclePosition = _VehicleAnimationType.cartBackSeat });
                steps[12]._destinyMarker = Spot("MarkerHiker", t, Hut + new Vector3(4f, 0f, 29f));
                // On the way to the hiker, Maria gets off the cart at CartExit and Dog1 switches
                // to digging. The step also creates the stretcher group.
                steps[12]._teamMatesOffVehicles.Add(new MissionStepTeamMateOffVehicle { _teamMate = _TeamMateID.teamMate1_Maria, _exitPosition = Spot("CartExit", t, Hut + new Vector3(7f, 1f, 24f)) });
                steps[12]._dogsActions.Add(new MissionStepDogAction { _teamMate = _TeamMateID.dog1, _dogAction = _DogAction.digging });
                steps[12]._jokersObjsToCreate.Add(Stretcher());
                mission.missionSteps = steps;

                string[] names = { "Maria", "Karl", "Sepp", "Dog1", "Dog2" };
                for (int i = 0; i < names.Length; i++)
                {
                    // Each lambda needs its own copy of the index. A C# for loop shares one
                    // variable, so without the copy every watch would read index 5 after the loop.
                    // That slot is out of range, and it would print "-".
                    int k = i;
                    view.Watch(names[i], () =>
                    {
                        NpcTeamMateController mate = MissionBehavior.Instance.teamMatesInMission[k].GetComponent<NpcTeamMateController>();
                        // When the mate is parented, for example to a vehicle, the parent's name
                        // is added. While it can follow waypoints, the name of the waypoint at
                        // wpCurrent is added too.
                        return Place(mate.transform) + (mate.transform.parent != null ? " on " + mate.transform.parent.name : "")
                            + ((bool)Kit.Get(mate, "canFollowWaypoints") ? ", walking to " + mate.waypointsList[(int)Kit.Get(mate, "wpCurrent")].name : "");
                    });
                }
                view.Watch("Dog1 does", () =>
                {
                    // This is slot 3 of teamMatesInMission, the same slot the name watch above
                    // uses for "Dog1".
                    NpcTeamMateController dog = MissionBehavior.Instance.teamMatesInMission[3].GetComponent<NpcTeamMateController>();
                    // The animator's integer is cast to _DogAction, so it prints as the enum name,
                    // or as a bare number when no member has that value.
                    return ((_DogAction)dog.GetComponentInChildren<Animator>().GetInteger("dogAction")) + ((bool)Kit.Get(dog, "_dogControl") ? ", follows the player" : "")
                        + (((GameObject)Kit.Get(dog, "_dogParticles")).activeSelf ? ", digging up snow" : "");
                });
                view.Watch("hiker", () =>
                {
                    GameObject hiker = MissionBehavior.Instance.injuredNpcsInMission[0];
                    // Unity's == treats a destroyed object as null, so a destroyed hiker reads
                    // "gone" rather than throwing.
                    if (hiker == null) return "gone";
                    if (!hiker.activeInHierarchy) return "hidden";
                    return Place(hiker.transform) + (hiker.transform.parent != null ? " held at " + hiker.transform.parent.name : "")
                        + (hiker.transform.Find("Bandages").gameObject.activeSelf ? ", bandaged" : "");
                });
                // This looks for the child "HikerOnStretcher" that Stretcher creates. Until a
                // stretcher exists, reading it throws and ViewReport prints "-".
                view.Watch("stretcher", () => Place(NpcStretcher.Instance.transform) + (NpcStretcher.Instance.transform.Find("HikerOnStretcher").gameObject.activeSelf ? ", the hiker on it" : ", empty"));
                return root;
            }

            /// <summary>
            /// The hiker is internal rather than private, so code outside People can also call it.
            /// </summary>
            internal static GameObject Hiker()
            {
                GameObject hiker = Kit.Prefab("InjuredHiker");
                hiker.tag = "NPCInjured";
                GameObject body = Kit.Obj("Body", hiker.transform);
                body.AddComponent<Animator>();
                body.AddComponent<MeshRenderer>();
                NpcInjuredController npc = hiker.AddComponent<NpcInjuredController>();
                Kit.Set(npc, "animationType", _InjuredAnimationType.brokenLeg_01);
                // The bandages object is a child named "Bandages", which the hiker watch finds by
                // that name.
                Kit.Set(npc, "bandages", new[] { Kit.Obj("Bandages", hiker.transform) });
                return hiker;
            }

            /// <summary>The team mates' stretcher (tagged "NPCStretcher") with its two bearers, made at its place by a step:
            /// the prefab's root stays at the origin.</summary>
            static GameObject Stretcher()
            {
                GameObject group = Kit.Prefab("TeamMateStretcher");
                // The group's root stays where the prefab is made, and only the stretcher child is
                // placed, 1 m west and level with the hiker's start at Hut + (3, 0.5, 31).
                GameObject stretcher = Kit.Obj("NpcStretcher", group.transform, Hut + new Vector3(3f, 0.5f, 31f), "NPCStretcher");
                NpcStretcher script = stretcher.AddComponent<NpcStretcher>();
                script._lookLockTargetPlayer = Kit.Obj("LookTarget", stretcher.transform, new Vector3(0f, 0.5f, 0f)).transform;
                script.blanketObj = Kit.Obj("Blanket", stretcher.transform, new Vector3(0f, 0.3f, 0f));
                // The array has 20 slots, and only slot 1 is filled, with the object the stretcher
                // watch looks for.
                GameObject[] injureds = new GameObject[20];
                injureds[1] = Kit.Obj("HikerOnStretcher", stretcher.transform, new Vector3(0f, 0.2f, 0f));
                Kit.Set(script, "missionNpcInjureds", injureds);
                foreach (string bearer in new[] { "BearerFront", "BearerBack" })
                    Kit.Obj(bearer, stretcher.transform, new Vector3(0f, 0.4f, bearer == "BearerFront" ? 1.2f : -1.2f)).AddComponent<Animator>();
                return group;
            }

            /// <summary>Maria's briefing: her line in the dialog box while the camera looks at her from the hut.</summary>
            static GameObject Chat()
            {
                GameObject prefab = Kit.Prefab("ChatBriefing");
                MissionChat chat = prefab.AddComponent<MissionChat>();
                chat._chatTextNumber = 0;
                chat.characterName = "Maria";
                // The chat camera stands 2 m east and 3 m north of the hut at eye height 1.6, and
                // heading 180 turns it to face south.
                chat.cameraPosition = Spot("ChatCamera", prefab.transform, Hut + new Vector3(2f, 1.6f, 3f), 180f);
                chat.npcsThatTalks.Add(_TeamMateID.teamMate1_Maria);
                chat._forcePlayerControlable = true;
                return prefab;
            }

            /// <summary>The camera's flight over the fake player's walk: three points, the camera looking at him.</summary>
            static GameObject CutSceneCamera()
            {
                GameObject prefab = Kit.Prefab("CamCutSceneHut");
                MissionCamCutScene cut = prefab.AddComponent<MissionCamCutScene>();
                // The camera flies through Hut + (-12, 3, 0), then (-12, 3, 8), then (-9, 3, 14)
                // at speed 3, west of the hut where the fake player starts.
                cut._objsToFollow = new[] { Spot("CamPath0", prefab.transform, Hut + new Vector3(-12f, 3f, 0f)),
                    Spot("CamPath1", prefab.transform, Hut + new Vector3(-12f, 3f, 8f)), Spot("CamPath2", prefab.transform, Hut + new Vector3(-9f, 3f, 14f)) };
                cut._targetCharacter = _TeamMateID.fakePlayerForCutScene;
                cut._moveSpeed = 3f;
                return prefab;
            }
        }

        /// <summary>The screen as text: after each frame, what the player sees and hears of the people, items, cameras
        /// and menus, as "view: WHAT = VALUE" when a value changes (places in whole metres, "-" for what is not there).</summary>
        class ViewReport : MonoBehaviour
        {
            /// <summary>
            /// The list keeps registration order, so each frame checks and prints the watches in
            /// the order the builders added them.
            /// </summary>
            readonly List<KeyValuePair<string, Func<string>>> watched = new List<KeyValuePair<string, Func<string>>>();
            /// <summary>
            /// This holds the last printed value for each watch name. Names must be distinct,
            /// because two watches with one name would share a single entry.
            /// </summary>
            readonly Dictionary<string, string> shown = new Dictionary<string, string>();

            /// <summary>
            /// Watches can be added at any time. One added after the first frame prints on the next
            /// LateUpdate.
            /// </summary>
            internal void Watch(string what, Func<string> value) { watched.Add(new KeyValuePair<string, Func<string>>(what, value)); }

            /// <summary>
            /// This runs in LateUpdate so the values come after every Update of the frame.
            /// </summary>
            void LateUpdate()
            {
                foreach (KeyValuePair<string, Func<string>> w in watched)
                {
                    string value, old;
                    // Any exception, such as an object not made yet or a missing child, turns into
                    // "-". A failing watch then neither stops the loop nor hides the watches after
                    // it.
                    try { value = w.Value(); }
                    catch (Exception) { value = "-"; }
                    // A name with no stored value always prints, so every watch prints once on its
                    // first frame, and after that only when its text changes.
                    if (shown.TryGetValue(w.Key, out old) && old == value) continue;
                    shown[w.Key] = value;
                    Engine.Print("view: " + w.Key + " = " + value);
                }
            }
        }
    }
}
