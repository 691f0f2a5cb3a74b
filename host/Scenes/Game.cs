// Scene "Game": the 3D main menu, the player, cameras, HUD and the missions; people and vehicles are added by
// GamePeople and GameVehicles.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The Game scene's objects that its parts wire to one another.</summary>
    public static class GameScene
    {
        /// <summary>
        /// Set while BuildGame runs, so other parts of the build can reach these objects.
        /// </summary>
        public static SceneGame sceneGame;
        public static PlayerController player;
        /// <summary>SceneGame.missionsObjs: slot n holds the prefab of mission n+1.</summary>
        public static GameObject[] missions = new GameObject[20];
        /// <summary>The HUD; its object is the screen's canvas (dialogs and help panels go under it).</summary>
        public static PlayerHUD hud;
        /// <summary>The game camera (tagged MainCamera), the child of CameraManager's rig.</summary>
        public static Camera mainCamera;
    }

    public static partial class Scenes
    {
        static void BuildGame()
        {
            // A fresh 20-slot array on each build keeps an earlier build's mission prefabs out of
            // this one.
            GameScene.missions = new GameObject[20];
            // Order matters: GameWorld creates SceneGame, MenuCanvas and mission 1, so it has to
            // run before the people, vehicles and menu steps that use them.
            Managers();
            GameWorld();
            GamePeople();
            GameVehicles();
            // The list is copied after all parts have filled the array, and it keeps all 20 slots,
            // including empty ones.
            Kit.Set(GameScene.sceneGame, "missionsObjs", new List<GameObject>(GameScene.missions));
            // MenuCanvas is found by name, which works because OptionsUI created it active during
            // GameWorld.
            MenuButtons(GameObject.Find("MenuCanvas").transform, GameScene.sceneGame);
        }

        /// <summary>
        /// The menu canvas's buttons: Continue (shown when a save exists, else New Game is selected), New Game, one
        /// button per shipped mission (SceneGame shows those of the cleared missions) and Quit.
        /// </summary>
        static void MenuButtons(Transform canvas, SceneGame game)
        {
            EnableContinueButton continueButton = canvas.gameObject.AddComponent<EnableContinueButton>();
            continueButton.ContinueButton = UIButton("Button_Continue", canvas, game.Button_Continue).gameObject;
            continueButton.NewGameButton = UIButton("Button_NewGame", canvas, game.Button_NewGame).gameObject;
            // The number of mission buttons is the index of the first empty slot: with slots 0 to
            // 3 filled, four buttons, Button_Mission_1 to Button_Mission_4.
            game.MissionButtons = new GameObject[System.Array.IndexOf(GameScene.missions, null)];
            for (int i = 0; i < game.MissionButtons.Length; i++)
            {
                // A per-iteration copy, so each listener loads its own mission number; capturing i
                // would make every button see the loop's final value.
                int mission = i + 1;
                game.MissionButtons[i] = UIButton("Button_Mission_" + mission, canvas, () => game.Button_LoadMission(mission)).gameObject;
            }
            UIButton("Button_QuitGame", canvas, game.Button_Quit);
        }

        static void GameWorld() { GameWorldParts.Build(); }
        static partial void GamePeople();
        static partial void GameVehicles();
    }

    /// <summary>
    /// The town (west of the vehicle yard) with the player, the game camera, the HUD, SceneGame with its 3D menu far
    /// above the town (main buttons and the screens of profiles, load, options, help and credits, buttons on layer 9 in
    /// front of the menu camera; load buttons two to a page), mission 1 and the random missions.
    /// </summary>
    static class GameWorldParts
    {
        /// <summary>
        /// The menu sits 1000 units above the town.
        /// </summary>
        static readonly Vector3 MenuOrigin = new Vector3(0f, 1000f, 0f);

        /// <summary>An image effect of the camera (blank art: nothing is drawn); CameraFX switches it.</summary>
        class CameraImageEffect : MonoBehaviour { }

        internal static void Build()
        {
            // The ground box is centred at y -0.5 with height 1, so its top is at y 0; it spans x
            // -120 to 40 and z -120 to 120.
            Kit.Obj("Ground", null, new Vector3(-40f, -0.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(160f, 1f, 240f);
            Kit.Obj("CheatSystem").AddComponent<CheatSystem>();
            Kit.Obj("NpcLivingManager").AddComponent<NpcLivingManager>(); // its serialized livingNpcs list is empty here
            PlayerHUD hud = GameScene.hud = Hud();
            PlayerController player = GameScene.player = Player(hud);

            // The rig starts at the player's position, raised to eye height (1.7).
            GameObject rig = Kit.Obj("CameraManager", null, new Vector3(-20f, 1.7f, -10f));
            CameraManager cameras = rig.AddComponent<CameraManager>();
            // The MainCamera tag makes this camera Camera.main, which the input file's "click
            // @Name" tries first.
            GameObject cam = Kit.Obj("Main Camera", rig.transform, null, "MainCamera");
            GameScene.mainCamera = cam.AddComponent<Camera>();
            GameScene.mainCamera.fieldOfView = 70f;
            cameras._cameraTransform = cam.transform;
            Kit.Set(cameras, "_playerFlashLight", Kit.Obj("FlashLight", cam.transform));
            Kit.Set(cameras, "_camOrbitTarget", player.transform);
            CameraFX fx = cam.AddComponent<CameraFX>();
            // Two separate empty effect components: one in CameraFX's effect list, the other as
            // its depth of field.
            Kit.Set(fx, "cameraEffects", new Behaviour[] { cam.AddComponent<CameraImageEffect>() });
            Kit.Set(fx, "depthOfField", cam.AddComponent<CameraImageEffect>());
            // OptionsUI creates MenuCanvas and adds the anti-aliasing parts to the game camera.
            Scenes.OptionsUI(Kit.UIObj("MenuCanvas").transform, cam);

            GameObject map = Kit.Obj("MiniMap");
            MiniMap miniMap = map.AddComponent<MiniMap>();
            Kit.Set(miniMap, "mapObj", Kit.UIObj("Map", hud.transform));
            // The map camera sits 200 units above the ground's centre and looks straight down; its
            // viewport is the top-right corner, x 0.75 to 1 and y 0.7 to 1 of the screen.
            Camera mapCamera = Kit.Obj("MapCamera", map.transform, new Vector3(-40f, 200f, 0f)).AddComponent<Camera>();
            mapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            mapCamera.rect = new Rect(0.75f, 0.7f, 0.25f, 0.3f);
            Kit.Set(miniMap, "mapCamera", mapCamera);
            Kit.Set(miniMap, "missionMarker", Inactive(Kit.Obj("MapMissionMarker", map.transform)));

            // SceneGame gets the rig object as its game camera, not the Camera child.
            SceneGame game = GameScene.sceneGame = Menu(rig);
            Kit.Set(game, "skyClimate", Kit.Obj("Sky").AddComponent<TOD_Sky>());
            game.waterScene = Kit.Obj("Water", null, new Vector3(-100f, -0.4f, 100f)).transform;
            game.waterScene.gameObject.AddComponent<MeshRenderer>();
            // The water materials are ordered day, then night.
            game.waterMaterials = new[] { new Material(Shader.Find("Water/Day")), new Material(Shader.Find("Water/Night")) };

            // The marker prefab is tagged "Marker" and carries a trigger box, so contact with it
            // can be detected.
            GameObject marker = Kit.Prefab("MissionMarker");
            marker.tag = "Marker";
            Trigger(marker);
            marker.AddComponent<MissionMarker>().markerGraphic = Kit.Obj("MarkerGraphic", marker.transform);
            game._missionMarkerPrefab = marker;

            game._missionRandom_playerStartPosition = Kit.Obj("RandomMissionsStart", null, new Vector3(-40f, 0f, -40f)).transform;
            // The starter stands 6 units ahead of the random-missions start, inactive and tagged
            // "MarkerStarter".
            GameObject starter = Inactive(Kit.Obj("RandomMissionStarter", null, new Vector3(-40f, 0f, -34f), "MarkerStarter"));
            Trigger(starter);
            game._missionRandom_starterPoint = new[] { starter };
            RandomMissions(game);
            // Mission 1 fills slot 0; the random missions are kept only in SceneGame's _mRandoms
            // fields, not in this array.
            GameScene.missions[0] = Mission1();
        }

        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static void Trigger(GameObject go)
        {
            // The 2 x 2 x 2 trigger is centred 1 unit up, so it reaches from the object's base to
            // 2 units above it.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(2f, 2f, 2f);
        }

        static Transform Point(string name, Transform parent, float x, float y, float z)
        {
            return Kit.Obj(name, parent, new Vector3(x, y, z)).transform;
        }

        static TextMeshProUGUI Tmp(string name, Transform parent)
        {
            return Kit.UIObj(name, parent).AddComponent<TextMeshProUGUI>();
        }

        static GameObject Window(string name, Transform parent)
        {
            // Windows start inactive; the HUD code shows them.
            return Inactive(Kit.UIObj(name, parent));
        }

        // ------------------------------------------------------------------ HUD, player

        static PlayerHUD Hud()
        {
            GameObject root = Kit.UIObj("HUD");
            PlayerHUD hud = root.AddComponent<PlayerHUD>();
            TextMeshProUGUI missionText = Tmp("MissionText", root.transform);
            Kit.Set(hud, "_missionText", missionText);
            Kit.Set(hud, "missionTextanimator", missionText.gameObject.AddComponent<Animator>());
            GameObject popUp = Window("PopUpWindow", root.transform);
            Kit.Set(hud, "PopUpWindow", popUp);
            Kit.Set(hud, "_text", Tmp("PopUpText", popUp.transform));
            // One tutorial window: the one the tutorials show is the one that pauses the player
            GameObject tutorial = Window("TutorialWindow", root.transform);
            Kit.Set(hud, "TutorialWindow", tutorial);
            Kit.Set(hud, "TutorialsWindow", tutorial);
            Kit.Set(hud, "binocularsWindow", Window("BinocularsWindow", root.transform));
            GameObject chooser = Window("PopUpWindowRandomMission", root.transform);
            Kit.Set(hud, "PopUpWindowRandomMission", chooser);
            Kit.Set(hud, "PopUpWindowRandomMission_text", Tmp("RandomMissionText", chooser.transform));
            string[] vehicles = { "ATV", "SnowMobile", "Tracked", "Chopper" };
            for (int i = 0; i < vehicles.Length; i++)
            {
                // Vehicle IDs run from 1 (ATV) to 4 (Chopper); the per-iteration copy keeps each
                // listener's own ID.
                int vehicleID = i + 1;
                Button button = Kit.UIObj("Button_Rnd" + vehicles[i], chooser.transform).AddComponent<Button>();
                button.onClick.AddListener(() => hud.MissionRandom_PrepareStart(vehicleID));
                // Only the first button, ATV, is stored as the start button.
                if (i == 0) Kit.Set(hud, "StartButtonRndMission", button);
            }
            Kit.Set(hud, "_itemPicture", Kit.UIObj("ItemPicture", root.transform).AddComponent<Image>());
            Sprite[] items = new Sprite[12];
            // Twelve 512 x 512 sprites, with the pivot at the bottom-left corner (Vector2.zero).
            for (int i = 0; i < items.Length; i++) items[i] = Sprite.Create(Kit.Tex("Item" + i), new Rect(0f, 0f, 512f, 512f), Vector2.zero);
            Kit.Set(hud, "inventoryPictures", items);
            Transform[] symbols = new Transform[3];
            Animator[] glows = new Animator[3];
            for (int i = 0; i < symbols.Length; i++)
            {
                GameObject symbol = Kit.UIObj("HintSymbol" + i, root.transform);
                symbol.AddComponent<Image>();
                symbols[i] = symbol.transform;
                // Each hint symbol has a Glow child animator at the same index, so
                // _hintSymbols3d[i] and _animators[i] belong together.
                glows[i] = Kit.UIObj("Glow", symbol.transform).AddComponent<Animator>();
            }
            Kit.Set(hud, "_hintSymbols3d", symbols);
            Kit.Set(hud, "_animators", glows);

            ShowGuiMsg messages = Kit.UIObj("ShowGuiMsg", root.transform).AddComponent<ShowGuiMsg>();
            Kit.Set(messages, "msgText", Kit.UIObj("Msg", messages.transform).AddComponent<Text>());
            Kit.Set(messages, "startOrFinishText", Kit.UIObj("StartOrFinish", messages.transform).AddComponent<Text>());

            GameObject final = Kit.UIObj("FinalWindow", root.transform);
            FinalWindow window = final.AddComponent<FinalWindow>();
            // The FinalWindow object stays active with its animator, while the screen holding the
            // emblems and texts starts hidden.
            Transform screen = Window("FinalScreen", final.transform).transform;
            Kit.Set(window, "finalScreen", screen.gameObject);
            Kit.Set(window, "emblems", new[] { Kit.UIObj("Emblem0", screen), Kit.UIObj("Emblem1", screen), Kit.UIObj("Emblem2", screen) });
            Kit.Set(window, "topText", Tmp("TopText", screen));
            Kit.Set(window, "bottomText", Tmp("BottomText", screen));
            Kit.Set(window, "animator", final.AddComponent<Animator>());
            return hud;
        }

        static CharacterAnimation Model(string name, Transform parent)
        {
            GameObject model = Kit.Obj(name, parent);
            model.AddComponent<Animator>();
            // SkinnedMeshRenderer is a Renderer, so Player's GetComponent<Renderer> finds it for
            // _myRenderers.
            model.AddComponent<SkinnedMeshRenderer>();
            return model.AddComponent<CharacterAnimation>();
        }

        /// <summary>The player: casual and geared models, camera points, footsteps and the 12 item visuals (_ItemType order).</summary>
        static PlayerController Player(PlayerHUD hud)
        {
            // The player starts at the same point as the camera rig, tagged "Player"; the
            // controller's centre is 1 unit up with a 0.4 radius.
            GameObject go = Kit.Obj("Player", null, new Vector3(-20f, 0f, -10f), "Player");
            CharacterController body = go.AddComponent<CharacterController>();
            body.center = new Vector3(0f, 1f, 0f);
            body.radius = 0.4f;
            Transform t = go.transform;
            GameObject steps = Kit.Obj("FootSteps", t);
            AudioFootSteps footSteps = steps.AddComponent<AudioFootSteps>();
            footSteps.audioSource = steps.AddComponent<AudioSource>();
            footSteps.audioSource.clip = new AudioClip("footsteps", 1f);
            PlayerController player = go.AddComponent<PlayerController>();
            Kit.Set(player, "audioFootSteps", footSteps);
            CharacterAnimation casual = Model("Casual", t), geared = Model("Geared", t);
            Kit.Set(player, "myAnimations", new[] { casual, geared });
            Kit.Set(player, "_myRenderers", new Renderer[] { casual.GetComponent<Renderer>(), geared.GetComponent<Renderer>() });
            // First-person points for both the casual and the geared model, at eye height 1.7.
            player.camFpsPositions = new[] { Point("CamFps", t, 0f, 1.7f, 0.1f), Point("CamFpsGeared", t, 0f, 1.7f, 0.1f) };
            // Each third-person field gets an object of the same name, 2.5 up and 4 behind the
            // player.
            foreach (string cam in new[] { "camTps_ATVPosition", "camTps_SnowMobilePosition", "camTps_TrackedPosition", "camTps_ChopperPosition" })
                Kit.Set(player, cam, Point(cam, t, 0f, 2.5f, -4f));
            Kit.Set(player, "camUsingItem", Point("CamUsingItem", t, 1f, 1.8f, 1.5f));
            Kit.Set(player, "camCutScene", Point("CamCutScene", t, 0f, 3f, -6f));
            Kit.Set(player, "carryingNpcPosition", Point("CarryPoint", t, 0f, 1.2f, 0.5f));
            List<ItemVisual> items = new List<ItemVisual>();
            for (int i = 0; i < 12; i++)
                items.Add(new ItemVisual { itemVisualObj = new[] { Inactive(Kit.Obj("Item" + i, geared.transform)) } });
            Kit.Set(player, "itemsObjs", items);
            // The muzzle is found through the item list's _ItemType order, 0.3 in front of the
            // signal pistol's visual.
            Kit.Set(player, "_signalPistolShootPos", Point("Muzzle", items[(int)_ItemType.signalPistol].itemVisualObj[0].transform, 0f, 0f, 0.3f));
            Kit.Set(player, "playerHUD", hud);
            Kit.Set(player, "snowParticles", Kit.Obj("SnowParticles", t, new Vector3(0f, 6f, 0f)).AddComponent<ParticleSystem>());
            return player;
        }

        // ------------------------------------------------------------------ SceneGame and its 3D menu

        /// <summary>A menu button of the grid (8 columns, 9 rows) in front of the menu camera, on layer 9; the camera stands
        /// far enough back that the whole grid is in view at 5:4 too.</summary>
        static GameObject Button3D(string name, Transform parent, int column, int row, string tag = null)
        {
            GameObject button = Kit.Obj(name, parent, null, tag, 9);
            // Columns 0 to 7 give x from -7.7 to 7.7 in 2.2 steps, and rows 0 to 8 give y from 4.4
            // to -4.4 in 1.1 steps; column 3, row 2 is at (-1.1, 2.2) from MenuOrigin. Boxes of 2
            // x 1 leave gaps between neighbours.
            button.transform.position = MenuOrigin + new Vector3(-7.7f + 2.2f * column, 4.4f - 1.1f * row, 0f);
            button.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 0.2f);
            return button;
        }

        static TextMesh Label(string name, Transform parent)
        {
            // The label sits 0.3 below its parent and 0.1 toward the menu camera, which stands on
            // the negative z side.
            return Kit.Obj(name, parent, new Vector3(0f, -0.3f, -0.1f)).AddComponent<TextMesh>();
        }

        /// <summary>Three blank pages, the first one shown.</summary>
        static GameObject[] Pages(string name, Transform parent)
        {
            // Pages 2 and 3 start inactive.
            return new[] { Kit.Obj(name + "1", parent), Inactive(Kit.Obj(name + "2", parent)), Inactive(Kit.Obj(name + "3", parent)) };
        }

        static SceneGame Menu(GameObject gameCamera)
        {
            SceneGame game = Kit.Obj("SceneGame").AddComponent<SceneGame>();
            // The menu camera stands 13 units in front of the grid, which is 17.4 units wide.
            Kit.Set(game, "mainMenuCamera", Kit.Obj("MainMenuCamera", null, MenuOrigin + new Vector3(0f, 0f, -13f)).AddComponent<Camera>());
            Kit.Set(game, "gameCamera", gameCamera);
            Transform menu = Kit.Obj("MainMenu", null, MenuOrigin).transform;
            menu.gameObject.AddComponent<Animator>();
            Kit.Set(game, "mainMenu", menu.gameObject);
            Kit.Set(game, "animationControllerMainMenu", menu.gameObject.AddComponent<AnimationController>());
            Kit.Set(game, "pauseMenu", Inactive(Kit.Obj("PauseMenu")));
            string[] main = { "Button_Profile", "Button_LoadGame", "Button_Options", "Button_Help", "Button_Credits", "Button_Language_L", "Button_Language_R", "Button_Quit" };
            // The eight main buttons fill row 0, columns 0 to 7.
            for (int i = 0; i < main.Length; i++) Button3D(main[i], menu, i, 0);

            Transform profiles = Kit.Obj("Profiles", menu).transform;
            TextMesh[] created = new TextMesh[5], empty = new TextMesh[5], typed = new TextMesh[5];
            GameObject[] deletes = new GameObject[5], saves = new GameObject[5];
            // Profile slot n uses row n: Start in column 0, New in 1, Delete in 2 and Save in 3.
            // The typed-name label and the Save button start hidden.
            for (int i = 0; i < 5; i++)
            {
                string n = (i + 1).ToString();
                created[i] = Label("ProfileName", Button3D("ButtonStart_" + n, profiles, 0, i + 1).transform);
                empty[i] = Label("ProfileEmpty", Button3D("ButtonNew_" + n, profiles, 1, i + 1).transform);
                deletes[i] = Button3D("ButtonDelete_" + n, profiles, 2, i + 1);
                typed[i] = Label("ProfileNewName_" + n, profiles);
                Inactive(typed[i].gameObject);
                saves[i] = Inactive(Button3D("ButtonSave_" + n, profiles, 3, i + 1));
            }
            Kit.Set(game, "profileCreatedUser_textField", created);
            // The _obj arrays hold the buttons that carry the labels, taken as each label's
            // parent.
            Kit.Set(game, "profileCreatedUser_obj", System.Array.ConvertAll(created, l => l.transform.parent.gameObject));
            Kit.Set(game, "profileCreatedUser_btnDelete", deletes);
            Kit.Set(game, "profileEmptyUser_textField", empty);
            Kit.Set(game, "profileEmptyUser_obj", System.Array.ConvertAll(empty, l => l.transform.parent.gameObject));
            Kit.Set(game, "profileNewUser_textField", typed);
            Kit.Set(game, "profileNewUser_obj", System.Array.ConvertAll(typed, l => l.gameObject));
            Kit.Set(game, "profileNewUser_saveButton", saves);
            GameObject deleteWindow = Inactive(Kit.Obj("ProfileDeleteWindow", profiles));
            // The confirm buttons sit on row 7, columns 6 and 7, inside the hidden delete window.
            Button3D("ButtonDelete_Yes", deleteWindow.transform, 6, 7);
            Button3D("ButtonDelete_No", deleteWindow.transform, 7, 7);
            Kit.Set(game, "profileDeleteWindow", deleteWindow);

            Transform options = Kit.Obj("Options", menu).transform;
            // Options use row 6: Previous and Next (with the resolution label) in columns 0 and 1,
            // four setting labels in columns 2 to 5 and Apply in 6.
            Button3D("1-Button_Previous", options, 0, 6);
            Kit.Set(game, "textResolution", Label("TextResolution", Button3D("1-Button_Next", options, 1, 6).transform));
            string[] labels = { "textGraphics", "textFullScreen", "textVolume", "textCameraFX" };
            for (int i = 0; i < labels.Length; i++) Kit.Set(game, labels[i], Label(labels[i], Button3D("Button-" + (i + 2), options, i + 2, 6).transform));
            Button3D("Btn_APPLY", options, 6, 6);

            Transform help = Kit.Obj("Help", menu).transform, credits = Kit.Obj("Credits", menu).transform, load = Kit.Obj("LoadGame", menu).transform;
            // The help, credits and load page buttons share row 7 in separate columns 0 to 5, so
            // none of them overlap.
            Button3D("HelpButton_Previous", help, 0, 7);
            Button3D("HelpButton_Next", help, 1, 7);
            Button3D("CreditsButton_Previous", credits, 2, 7);
            Button3D("CreditsButton_Next", credits, 3, 7);
            Button3D("LoadButton_Previous", load, 4, 7);
            Button3D("LoadButton_Next", load, 5, 7);
            // The English pages start shown and the German ones hidden; the arrays are ordered
            // English, German.
            GameObject helpEn = Kit.Obj("Help_en", help), helpDe = Inactive(Kit.Obj("Help_de", help));
            Kit.Set(game, "_helpMenu_languages", new[] { helpEn, helpDe });
            Kit.Set(game, "_helpPages_en", Pages("Page", helpEn.transform));
            Kit.Set(game, "_helpPages_de", Pages("Page", helpDe.transform));
            GameObject creditsEn = Kit.Obj("Credits_en", credits), creditsDe = Inactive(Kit.Obj("Credits_de", credits));
            Kit.Set(game, "_creditMenuLanguages", new[] { creditsEn, creditsDe });
            Kit.Set(game, "_creditPages_en", Pages("Page", creditsEn.transform));
            Kit.Set(game, "_creditPages_de", Pages("Page", creditsDe.transform));
            GameObject[] loadPages = Pages("Page", load), loads = new GameObject[5];
            Kit.Set(game, "_loadGamePages", loadPages);
            // Buttons go two to a page through i / 2: LoadGame_1 and 2 on page 1, 3 and 4 on page
            // 2, and LoadGame_5 alone on page 3, in columns 0 to 4 of row 8.
            for (int i = 0; i < loads.Length; i++) loads[i] = Button3D("LoadGame_" + (i + 1), loadPages[i / 2].transform, i, 8, "loadTag");
            Kit.Set(game, "_loadGameButtons", loads);
            Kit.Set(game, "_loadGameUsers_textField", System.Array.ConvertAll(loads, b => Label("ProfileName", b.transform)));
            // The shown screen sits at the menu's place, the others aside, out of the menu camera's view
            Kit.Set(game, "menusScreens", new[] { profiles.gameObject, load.gameObject, options.gameObject, help.gameObject, credits.gameObject });
            Kit.Set(game, "menuPosIn", menu);
            // The out position is 40 units to the side of the menu.
            Kit.Set(game, "menuPosOut", Kit.Obj("MenuPosOut", null, MenuOrigin + new Vector3(40f, 0f, 0f)).transform);
            return game;
        }

        // ------------------------------------------------------------------ missions

        static MissionStep Step(string description, _MissionActions action, int text, Transform marker = null)
        {
            return new MissionStep { designerDescription = description, _actionNeeded = action, _textInstructionsNumber = text, _destinyMarker = marker };
        }

        /// <summary>
        /// A mission prefab: its texts (src/Data/Missions/TEXTS_English.xml and _German.xml), the player's start and the
        /// player's vehicles in a row from vehiclesAt, each spawned on start but the one at index later.
        /// </summary>
        static MissionBehavior Mission(string name, string texts, Vector3 start, Vector3 vehiclesAt, int later = -1)
        {
            // Mission texts are given English first, then German.
            GameObject root = Kit.Prefab(name);
            MissionBehavior mission = root.AddComponent<MissionBehavior>();
            Kit.Set(mission, "file_languages", new[] { Kit.Text("Missions/" + texts + "_English.xml"), Kit.Text("Missions/" + texts + "_German.xml") });
            Kit.Set(mission, "playerStartPosition", Point("PlayerStart", root.transform, start.x, start.y, start.z));
            // The camera's start is 3 above and 6 behind the player's start.
            Kit.Set(mission, "camStartPosition", Point("CamStart", root.transform, start.x, start.y + 3f, start.z - 6f));
            GameObject[] vehicles = Scenes.PlayerVehicles();
            Transform[] spots = new Transform[vehicles.Length];
            bool[] spawn = new bool[vehicles.Length];
            for (int i = 0; i < vehicles.Length; i++)
            {
                // Empty vehicle slots get no start point and are not spawned; the default later of
                // -1 spawns every vehicle.
                if (vehicles[i] == null) continue;
                spawn[i] = i != later;
                // Vehicles stand 8 apart along x; for example, index 2 is placed at vehiclesAt.x +
                // 16.
                spots[i] = Point(vehicles[i].name + "Start", root.transform, vehiclesAt.x + 8f * i, 0f, vehiclesAt.z);
            }
            Kit.Set(mission, "vehicles", vehicles);
            Kit.Set(mission, "vehiclesSpawnOnStart", spawn);
            Kit.Set(mission, "vehiclesStartPositions", spots);
            return mission;
        }

        /// <summary>
        /// Mission 1, a hiker missing near the hut: walk to the hut, put the gear on and search with the search tool,
        /// walk to the hiker, done. The code spawns the mission's vehicle 2 (the snowmobile) when the first step is done.
        /// </summary>
        static GameObject Mission1()
        {
            // Passing 2 as later keeps vehicle 2 from spawning at the start.
            MissionBehavior mission = Mission("Mission1", "Mission1", new Vector3(-20f, 0f, 0f), new Vector3(-100f, 0f, -100f), 2);
            Transform t = mission.transform;
            // The MissionData that MissionBehavior already holds is changed in place.
            MissionData data = (MissionData)Kit.Get(mission, "missionData");
            data._SetID(1);
            data._SetMissionName("Missing hiker");
            Kit.Set(data, "dayTime", _DayTime.day);
            data._start1 = 300f;
            data._start2 = 600f;
            GameObject hiker = Kit.Prefab("InjuredHiker");
            hiker.tag = "NPCInjured";
            hiker.AddComponent<Animator>();
            hiker.AddComponent<NpcInjuredController>();
            Kit.Set(mission, "injuredNpcsAvailable", new[] { hiker });
            Kit.Set(mission, "injuredNpcsStartPositions", new[] { Point("HikerStart", t, -20f, 0f, 40f) });
            // The search step equips the gear and turns the player's look toward the injured NPC.
            MissionStep search = Step("search with the search tool", _MissionActions.useItem3, 1);
            search._autoEquipGearQUICK = true;
            search._lockPlayerLook.Add(new MissionStepLockPlayerLook { _targetLook = _TeamMateID.injuredNpc });
            // Each step's number is its text entry: 0, 1 and 2, with -1 for the finish step.
            mission.missionSteps = new List<MissionStep>
            {
                Step("walk to the hut", _MissionActions.goTo_simple, 0, Point("MarkerHut", t, -20f, 0f, 12f)),
                search,
                Step("walk to the hiker", _MissionActions.goTo_simple, 2, Point("MarkerHiker", t, -20f, 0f, 24f)),
                Step("finish", _MissionActions.FINISH_SUCCESS, -1)
            };
            return mission.gameObject;
        }

        /// <summary>
        /// The random missions, one per vehicle of the chooser (ATV, snowmobile, tracked, chopper): walk to the call point
        /// (which frees the player after the start), then take that vehicle to the injured person's marker. Every injury list of SceneGame holds them, in that order.
        /// </summary>
        static void RandomMissions(SceneGame game)
        {
            _MissionActions[] reach = { _MissionActions.reachLocation_byATV, _MissionActions.reachLocation_bySnowMobile,
                _MissionActions.reachLocation_byTracked, _MissionActions.reachLocation_byChopper };
            GameObject[] missions = new GameObject[reach.Length];
            for (int i = 0; i < reach.Length; i++)
            {
                // The four random missions share their text file, the player's start (the same
                // point as RandomMissionsStart) and the row of vehicles; they differ only in the
                // vehicle the second step needs and its text number, i + 1.
                MissionBehavior mission = Mission("MissionRandom" + i, "MissionRandom", new Vector3(-40f, 0f, -40f), new Vector3(-100f, 0f, -50f));
                mission._isRANDOM = true;
                Kit.Set(mission, "playerStartEquipped", true);
                mission.missionSteps = new List<MissionStep>
                {
                    Step("walk to the call point", _MissionActions.goTo_simple, 0, Point("MarkerCall", mission.transform, -40f, 0f, -36f)),
                    Step("vehicle to the injured person", reach[i], i + 1, Point("MarkerInjured", mission.transform, -40f, 0f, -20f)),
                    Step("finish", _MissionActions.FINISH_SUCCESS, -1)
                };
                missions[i] = mission.gameObject;
            }
            // Every public field of SceneGame whose name starts with "_mRandoms" gets the same
            // array instance.
            foreach (System.Reflection.FieldInfo injury in typeof(SceneGame).GetFields())
                if (injury.Name.StartsWith("_mRandoms")) injury.SetValue(game, missions);
        }
    }
}
