// Scene "Game", its vehicles (blank art): the ATV and the snowmobile with their stretcher carts, the tracked vehicle,
// the chopper with its winch, doors and figures, the cut-scene chopper with its rope stretcher, NPC cars on their
// road, the waypoints, the ground the chopper measures its height on (layer 12), the climate objects SceneGame
// switches, and missions 3 (ground vehicles) and 4 (chopper and winch).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The yard of the vehicle missions, east of the town.</summary>
        static readonly Vector3 Yard = new Vector3(120f, 0f, 0f);
        /// <summary>
        /// The yard ground built in GameVehicles is put on this layer; nothing else in this code
        /// uses it.
        /// </summary>
        const int ChopperGroundLayer = 12;
        /// <summary>
        /// A single AudioConfig handed to every engine sound made by EngineSound, the NPC cars'
        /// included. PlayerVehicles creates it before building anything, so EngineSound must not
        /// run before the first PlayerVehicles call.
        /// </summary>
        static AudioConfig vehicleAudioConfig;
        /// <summary>
        /// Cache of the player's vehicle set: null means not built yet. GameVehicles clears it
        /// after taking the array, so each scene build starts a fresh set.
        /// </summary>
        static GameObject[] playerVehicles;

        /// <summary>The player's vehicles, in the order the missions list them: ATV, its cart, snowmobile, its cart,
        /// (the airfield slot, empty on this map), tracked, chopper. Built once per scene build.</summary>
        public static GameObject[] PlayerVehicles()
        {
            // Builds only when the cache is empty; further calls return the very same array and
            // objects until GameVehicles clears it.
            if (playerVehicles == null)
            {
                // Created first because every builder below reaches EngineSound, which stores this
                // config.
                vehicleAudioConfig = ScriptableObject.CreateInstance<AudioConfig>();
                // Seven slots whose positions matter: Mission reads three spot floats per slot
                // index, and slot 4 stays null. Both carts are built with half-width 0.6, which
                // gives a 1.2 m wide box and puts the seats' side offset at 1.4 m.
                playerVehicles = new[] { ATV(), Cart<VehicleCart>("VehicleCart", _VehicleType.atvCart, 0.6f),
                    SnowMobile(), Cart<VehicleCartSnow>("VehicleCartSnow", _VehicleType.snowMobileCart, 0.6f), null, Tracked(), Chopper() };
            }
            // The array is shared, so changes to its elements are seen by every holder of it.
            return playerVehicles;
        }

        /// <summary>
        /// Builds the vehicle side of the scene in a fixed order. Waypoints must come before
        /// RoadStart, CutSceneChopper and the rescue paths, since those find waypoints and
        /// WaypointsX by name. Climate must fill SceneGame before VehicleView reads its climate
        /// objects.
        /// </summary>
        static partial void GameVehicles()
        {
            // Both missions and the garage get this same array, so they share one set of vehicle
            // prefabs.
            GameObject[] vehicles = PlayerVehicles();
            // Clearing the cache here makes the next scene build create new vehicles and a new
            // audio config.
            playerVehicles = null;

            // Centre at y -0.5 with height 1 puts the top face at y 0. With Yard at x 120, the 240
            // × 320 box covers x 0..240 and z -80..240.
            GameObject ground = Kit.Obj("VehicleYardGround", null, Yard + new Vector3(0f, -0.5f, 80f), null, ChopperGroundLayer);
            ground.AddComponent<BoxCollider>().size = new Vector3(240f, 1f, 320f);
            // Must run before the lookups that follow, because RoadStart and the missions find
            // waypoints by name.
            Waypoints();

            SceneGame game = GameScene.sceneGame;
            Transform garage = Kit.Obj("VehiclesGarage", null, Yard + new Vector3(-30f, 0f, -20f)).transform;
            List<GameObject> garaged = new List<GameObject>();
            List<Transform> spots = new List<Transform>();
            // The two lists stay parallel: each kept vehicle gets exactly one spot.
            for (int i = 0; i < vehicles.Length; i++)
            {
                // Skips the null airfield slot, so the lists hold six entries, not seven.
                if (vehicles[i] == null) continue;
                garaged.Add(vehicles[i]);
                // Spots use the original slot index, so a gap stays where the null slot was. The
                // tracked vehicle (slot 5) stands 40 m along the garage row, the chopper (slot 6)
                // 48 m, and nothing stands at 32 m.
                spots.Add(At("Spot" + i, garage, i * 8f, 0f, 0f).transform);
            }
            game._missionRandom_vehiclesPrefabs = garaged.ToArray();
            game._missionRandom_vehiclesStarPos = spots.ToArray();

            // The path strings go to each car's _startingPath as they stand.
            game._vehicleNpcs = new[] { NpcCar("101a112"), NpcCar("107a112,101a106") };
            // Parallel to the car array: each car starts on one waypoint of the loop, facing the
            // next one along it.
            game._vehicleNpcsStartPos = new[] { RoadStart(101, 102), RoadStart(107, 108) };

            Climate(game);
            // Mission slots are indexed by mission number minus one.
            GameScene.missions[2] = Mission3(vehicles);
            GameScene.missions[3] = Mission4(vehicles);
            // The trigger is added under the player object, so GameScene.player must exist by now.
            PlayerSpecialTrigger();
            // Built last, so every vehicle and the climate it reports on already exist.
            VehicleView(game);
        }

        // ---------------------------------------------------------------- parts

        static GameObject At(string name, Transform parent, float x, float y, float z)
        {
            // Every named part in this code is made through this helper; the position goes to
            // Kit.Obj unchanged.
            return Kit.Obj(name, parent, new Vector3(x, y, z));
        }

        /// <summary>
        /// Parts sit in a row along x, 0.6 m apart and centred on the parent.
        /// </summary>
        static GameObject[] Parts(string name, Transform parent, int count, float y)
        {
            GameObject[] parts = new GameObject[count];
            // The offset is (i - (count - 1) / 2) × 0.6. Two parts land at -0.3 and 0.3; three at
            // -0.6, 0 and 0.6.
            for (int i = 0; i < count; i++) parts[i] = At(name + i, parent, (i - (count - 1) * 0.5f) * 0.6f, y, 0f);
            return parts;
        }

        /// <summary>
        /// A column of spots stepping back along z by 0.8 m: z, z - 0.8, z - 1.6 for three.
        /// </summary>
        static Transform[] Spots(string name, Transform parent, int count, float x, float y, float z)
        {
            Transform[] spots = new Transform[count];
            for (int i = 0; i < count; i++) spots[i] = At(name + i, parent, x, y, z - i * 0.8f).transform;
            return spots;
        }

        static AudioSource Sound(Transform parent, string name)
        {
            // A child one metre above the parent, carrying an audio source with a clip named after
            // the child.
            return Source(At(name, parent, 0f, 1f, 0f), new AudioClip(name, 2f));
        }

        static ParticleSystem Particles(Transform parent, string name, float y)
        {
            // The particle system sits on its own child at height y, not on the parent.
            return At(name, parent, 0f, y, 0f).AddComponent<ParticleSystem>();
        }

        /// <summary>A character model (driver, winch figure, injured person): its Animator and CharacterAnimation.</summary>
        static GameObject Figure(string name, Transform parent, float x, float y, float z)
        {
            // Figures have no collider or body: only the Animator and CharacterAnimation added
            // below.
            GameObject figure = At(name, parent, x, y, z);
            figure.AddComponent<Animator>();
            figure.AddComponent<CharacterAnimation>();
            return figure;
        }

        static GameObject[] Drivers(Transform seat)
        {
            // Order is Maria, Karl, Sepp, all on the seat's origin. WatchGroundVehicle cuts the
            // first six letters ("Driver") from the one that is active, so "DriverKarl" reads as
            // "Karl".
            return new[] { Figure("DriverMaria", seat, 0f, 0f, 0f), Figure("DriverKarl", seat, 0f, 0f, 0f), Figure("DriverSepp", seat, 0f, 0f, 0f) };
        }

        static GameObject Body(string name, string tag, float mass, Vector3 center, Vector3 size)
        {
            // Each body is a prefab root carrying its tag, a Rigidbody of the given mass and one
            // box collider.
            GameObject root = Kit.Prefab(name);
            root.tag = tag;
            root.AddComponent<Rigidbody>().mass = mass;
            BoxCollider box = root.AddComponent<BoxCollider>();
            box.center = center;
            // The box collider is the body's only collision shape; its centre is measured from the
            // root's pivot.
            box.size = size;
            return root;
        }

        /// <summary>Four wheels, front pair first (left, right), then the back pair.</summary>
        static WheelCollider[] Wheels(Transform root, float x, float y, float z, float radius, float suspension)
        {
            // Index order is front-left, front-right, back-left, back-right. Other code depends on
            // it: front wheels are 0 and 1, back wheels 2 and 3.
            WheelCollider[] wheels = new WheelCollider[4];
            for (int i = 0; i < 4; i++)
            {
                // Even indices get -x (left), indices below 2 get +z (front). Index 3 lands at (x,
                // y, -z), the back right wheel.
                WheelCollider wheel = At("Wheel" + i, root, i % 2 == 0 ? -x : x, y, i < 2 ? z : -z).AddComponent<WheelCollider>();
                // All four wheels share one radius and suspension distance.
                wheel.radius = radius;
                wheel.suspensionDistance = suspension;
                wheels[i] = wheel;
            }
            return wheels;
        }

        static Transform[] Meshes(WheelCollider[] wheels)
        {
            Transform[] meshes = new Transform[wheels.Length];
            // Each graphic is an empty child at its wheel collider's origin, so the wheel script
            // moves it with that wheel.
            for (int i = 0; i < wheels.Length; i++) meshes[i] = At("Mesh", wheels[i].transform, 0f, 0f, 0f).transform;
            return meshes;
        }

        /// <summary>The vehicle's wheel script: it turns the graphics with their wheel colliders.</summary>
        static void WheelScript<T>(MonoBehaviour vehicle, WheelCollider[] colliders, Transform[] graphics, bool[] isFront) where T : MonoBehaviour
        {
            // The three arrays are handed over as parallel lists, so they must have the same
            // length and order.
            T script = vehicle.gameObject.AddComponent<T>();
            Kit.Set(script, "wheelColliders", colliders);
            Kit.Set(script, "wheelGraphics", graphics);
            Kit.Set(script, "isFrontWheel", isFront);
            // The vehicle is also told about its wheel script, so vehicle and wheel script refer
            // to each other.
            Kit.Set(vehicle, "vehicleWheelScript", script);
        }

        static T EngineSound<T>(GameObject root) where T : MonoBehaviour
        {
            // The audio script goes on the vehicle's root.
            T audio = root.AddComponent<T>();
            // Takes the AudioSource on the root object itself; the Horn, Siren and Collision
            // sources sit on children and are not picked up here.
            Kit.Set(audio, "engineAudio", root.GetComponent<AudioSource>());
            Kit.Set(audio, "motorSfx", new AudioClip("motor", 3f));
            Kit.Set(audio, "turnOnSfx", new AudioClip("engineOn", 2f));
            Kit.Set(audio, "turnOffSfx", new AudioClip("engineOff", 2f));
            // Every engine sound gets the one shared config made in PlayerVehicles.
            Kit.Set(audio, "audioConfig", vehicleAudioConfig);
            return audio;
        }

        /// <summary>The seats and exits a vehicle offers (VehicleInteractionType).</summary>
        static VehicleInteractionType Seats(GameObject root, _VehicleType type, float side, float seatY)
        {
            // Works for any body: side is the lateral distance to the exits and seatY the seat
            // height.
            Transform t = root.transform;
            VehicleInteractionType seats = root.AddComponent<VehicleInteractionType>();
            // One transform serves as both the NPC and the player driving seat.
            Transform driver = At("DriverSeat", t, 0f, seatY, 0f).transform;
            Kit.Set(seats, "vehicleType", type);
            Kit.Set(seats, "driverPosition", driver);
            Kit.Set(seats, "playerDriverPosition", driver);
            // The driver gets out on the left (-side); the back passengers get out on the right
            // (+side), 1 m behind the centre. For the ATV the side is 0.55 + 0.8 = 1.35 m.
            Kit.Set(seats, "exitPosition", At("Exit", t, -side, 0f, 0f).transform);
            Kit.Set(seats, "frontPassengerPosition", At("FrontSeat", t, 0.5f, seatY, 0f).transform);
            // Three back seats 0.8 m apart from z -1 backwards: -1, -1.8 and -2.6.
            Kit.Set(seats, "backPassengerPositions", Spots("BackSeat", t, 3, 0f, seatY, -1f));
            Kit.Set(seats, "exitBackPassengers", Spots("BackExit", t, 3, side, 0f, -1f));
            Kit.Set(seats, "playerBackPosition", At("PlayerBackSeat", t, 0f, seatY, -0.8f).transform);
            // The injured person's place is behind the player's back seat: -1.5 against -0.8.
            Kit.Set(seats, "putInjuredPosition", At("InjuredPlace", t, 0f, seatY, -1.5f).transform);
            Kit.Set(seats, "reposNpcPos", new[] { At("NpcOutside", t, side, 0f, 2f).transform });
            return seats;
        }

        /// <summary>The parts VehicleATV, VehicleSnowMobile and VehicleTracked share: wheels, seats, sounds, lights,
        /// sirens (beacons that turn while on), smoke, spray, drivers.</summary>
        static WheelCollider[] GroundVehicleParts(MonoBehaviour vehicle, _VehicleType type, float wheelX, float wheelY, float wheelZ, float radius, float suspension, float seatY)
        {
            // Fills the shared fields of a ground vehicle and returns its wheels, so the caller
            // can attach a wheel script fitted to its own graphics.
            GameObject root = vehicle.gameObject;
            Transform t = root.transform;
            WheelCollider[] wheels = Wheels(t, wheelX, wheelY, wheelZ, radius, suspension);
            // Front and back pairs come from Wheels' fixed order: 0 and 1 front, 2 and 3 back.
            Kit.Set(vehicle, "frontWheels", new[] { wheels[0], wheels[1] });
            Kit.Set(vehicle, "backWheels", new[] { wheels[2], wheels[3] });
            // The centre of mass is set at 60 % of the wheel height. For the ATV that is 0.45 ×
            // 0.6 = 0.27 m.
            Kit.Set(vehicle, "centerOfMass", At("CenterOfMass", t, 0f, wheelY * 0.6f, 0f).transform);
            Kit.Set(vehicle, "camPosition", At("CamPosition", t, 0f, 2.5f, -5f).transform);
            // The seats' side distance is 0.8 m past the wheels, so exits clear the wheel track.
            Kit.Set(vehicle, "myVehicleType", Seats(root, type, wheelX + 0.8f, seatY));
            Kit.Set(vehicle, "_lookLockTargetPlayer", At("LookTarget", t, 0f, 1f, 6f).transform);
            // EngineSound reads the shared audio config, so PlayerVehicles must have created it by
            // now.
            Kit.Set(vehicle, "vehicleAudioScript", EngineSound<VehicleCarAudio>(root));
            Kit.Set(vehicle, "vehicleHornAudio", Sound(t, "Horn"));
            Kit.Set(vehicle, "vehicleSirenAudio", Sound(t, "Siren"));
            Kit.Set(vehicle, "collisionSound", Sound(t, "Collision"));
            Kit.Set(vehicle, "vehicleLights", Parts("Light", t, 2, seatY));
            GameObject[] sirens = Parts("SirenBeacon", t, 2, seatY + 0.8f);
            // Each beacon gets a RotateGameObject with rot_speed_y 360.
            foreach (GameObject siren in sirens) siren.AddComponent<RotateGameObject>().rot_speed_y = 360f;
            Kit.Set(vehicle, "vehicleSirens", sirens);
            // Brake and reverse lights sit 0.2 m below the seat height, the headlights at seat
            // height.
            Kit.Set(vehicle, "breakLights", Parts("BrakeLight", t, 2, seatY - 0.2f));
            Kit.Set(vehicle, "backLights", Parts("ReverseLight", t, 2, seatY - 0.2f));
            Kit.Set(vehicle, "particles_Snow", new[] { Particles(t, "SnowSpray", 0f) });
            Kit.Set(vehicle, "_smokeEngine", At("EngineSmoke", t, 0f, seatY, -1f));
            Kit.Set(vehicle, "_teamMatesDriving", Drivers(At("Drivers", t, 0f, seatY, 0f).transform));
            // The tracked vehicle discards this return value; the ATV and snowmobile use it for
            // their wheel scripts.
            return wheels;
        }

        // ---------------------------------------------------------------- player vehicles

        static GameObject ATV()
        {
            // A 300 kg body; its box spans y 0.5 to 1.0 above the pivot.
            GameObject root = Body("VehicleATV", "VehiclePlayer", 300f, new Vector3(0f, 0.75f, 0f), new Vector3(1.2f, 0.5f, 2f));
            VehicleATV atv = root.AddComponent<VehicleATV>();
            WheelCollider[] wheels = GroundVehicleParts(atv, _VehicleType.atv, 0.55f, 0.45f, 0.7f, 0.35f, 0.2f, 1f);
            // The front pair is marked as front wheels; all four colliders get a mesh.
            WheelScript<VehicleCarWheel>(atv, wheels, Meshes(wheels), new[] { true, true, false, false });
            Kit.Set(atv, "_steeringWheel", At("Handlebar", root.transform, 0f, 1.2f, 0.5f).transform);
            return root;
        }

        static GameObject SnowMobile()
        {
            // 250 kg, with a longer and narrower box than the ATV.
            GameObject root = Body("VehicleSnowMobile", "VehiclePlayer", 250f, new Vector3(0f, 0.7f, 0f), new Vector3(1f, 0.5f, 2.6f));
            VehicleSnowMobile snowMobile = root.AddComponent<VehicleSnowMobile>();
            WheelCollider[] wheels = GroundVehicleParts(snowMobile, _VehicleType.snowMobile, 0.4f, 0.4f, 0.9f, 0.3f, 0.2f, 0.9f);
            // Only wheels 0 (front left) and 2 (back left) drive graphics, as the ski and the
            // track, with the ski flagged as front. Wheels 1 and 3 exist for physics only.
            WheelScript<VehicleSnowWheel>(snowMobile, new[] { wheels[0], wheels[2] },
                new[] { At("Ski", root.transform, 0f, 0.1f, 1f).transform, At("Track", root.transform, 0f, 0.2f, -0.9f).transform }, new[] { true, false });
            Kit.Set(snowMobile, "_steeringWheel", At("Handlebar", root.transform, 0f, 1.1f, 0.6f).transform);
            // The hitch sits 1.3 m behind the pivot, at the body's rear.
            Kit.Set(snowMobile, "stretcherConnPos", At("Hitch", root.transform, 0f, 0.3f, -1.3f).transform);
            return root;
        }

        /// <summary>A stretcher cart: its pivot is the hitch, the body trails behind it (the vehicle puts the hitch at its own
        /// pivot when it connects the cart).</summary>
        static GameObject Cart<T>(string name, _VehicleType type, float halfWidth) where T : MonoBehaviour
        {
            // A 5 kg body whose box sits 2.2 m behind the pivot. The pivot is the hitch point, so
            // the cart trails behind it.
            GameObject root = Body(name, "VehiclePlayer", 5f, new Vector3(0f, 0f, -2.2f), new Vector3(halfWidth * 2f, 0.6f, 2f));
            // The cart's own joint, handed over as jointToConnect.
            HingeJoint joint = root.AddComponent<HingeJoint>();
            T cart = root.AddComponent<T>();
            Transform t = root.transform;
            // Side 1.4 m (0.6 + 0.8).
            VehicleInteractionType seats = Seats(root, type, halfWidth + 0.8f, 0.6f);
            // Replaces the player's back seat set inside Seats with a place 2.8 m behind the
            // hitch, beyond the body's centre.
            Kit.Set(seats, "playerBackPosition", At("CartSeat", t, 0f, 0.6f, -2.8f).transform);
            Kit.Set(cart, "centerOfMass", At("CenterOfMass", t, 0f, 0f, -2.2f).transform);
            // The same component goes into both myVehicleType and _interactionType.
            Kit.Set(cart, "myVehicleType", seats);
            Kit.Set(cart, "_interactionType", seats);
            Kit.Set(cart, "jointToConnect", joint);
            // The stretcher and blanket sit over the body's centre (z -2.2), the blanket 0.1 m
            // above the stretcher.
            Kit.Set(cart, "npcInjuredPosition", At("Stretcher", t, 0f, 0.4f, -2.2f).transform);
            Kit.Set(cart, "blanketGraphic", At("Blanket", t, 0f, 0.5f, -2.2f));
            Kit.Set(cart, "particles_Snow", new[] { Particles(t, "SnowSpray", 0f) });
            Kit.Set(cart, "_lookLockTargetPlayer", At("LookTarget", t, 0f, 1f, 4f).transform);
            return root;
        }

        static GameObject Tracked()
        {
            // A 1500 kg body.
            GameObject root = Body("VehicleTracked", "VehiclePlayer", 1500f, new Vector3(0f, 1.6f, 0f), new Vector3(2.4f, 1.8f, 4.6f));
            VehicleTracked tracked = root.AddComponent<VehicleTracked>();
            // Its wheels are built but no wheel script is attached.
            GroundVehicleParts(tracked, _VehicleType.tracked, 1.1f, 0.65f, 1.5f, 0.5f, 0.3f, 1.6f);
            Transform t = root.transform;
            // The six door transforms come back in RearDoors' order: left door, its closed pose
            // and open pose, then the same for the right door.
            Transform[] doors = RearDoors(t, 0.6f, 1.6f, -2.3f);
            tracked._rearDoorLeft = doors[0]; tracked._rearDoorLeftStartRot = doors[1]; tracked._rearDoorLeftOpenRot = doors[2];
            tracked._rearDoorRight = doors[3]; tracked._rearDoorRightStartRot = doors[4]; tracked._rearDoorRightOpenRot = doors[5];
            // A second, rear place for an injured person, apart from the InjuredPlace made by
            // Seats.
            tracked._rearPutNpcInjuredPos = At("RearInjuredPlace", t, 0f, 1f, -1.5f).transform;
            root.AddComponent<Animator>();
            // The tracked vehicle's Animator sits on the same root; VehicleView reads its speed
            // and "speed" float from there.
            root.AddComponent<VehicleTrackedAnim>().vehicleTracked = tracked;
            return root;
        }

        static GameObject Chopper()
        {
            // A 10 t body with a 3 × 2.5 × 10 m box.
            GameObject root = Body("VehicleChopper", "VehiclePlayer", 10000f, new Vector3(0f, 1.25f, 0f), new Vector3(3f, 2.5f, 10f));
            Transform t = root.transform;
            VehicleChopper chopper = root.AddComponent<VehicleChopper>();
            // Seats give the chopper the same seat layout as the ground vehicles, with a 2.5 m
            // side offset.
            Kit.Set(chopper, "myVehicleType", Seats(root, _VehicleType.chopper, 2.5f, 1.2f));
            Kit.Set(chopper, "centerOfMass", At("CenterOfMass", t, 0f, 1f, 0f).transform);
            chopper._camPosition = At("CamPosition", t, 0f, 5f, -14f).transform;
            // The land position sits at the pivot.
            chopper._landPosition = At("LandPosition", t, 0f, 0f, 0f).transform;
            chopper._lookLockTargetPlayer = At("LookTarget", t, 0f, 1f, 10f).transform;

            // body, rotors and their blurred copies (VehicleChopperAnim)
            Transform body = At("Body", t, 0f, 0f, 0f).transform;
            // The rotors hang under a separate Body child, so the animation script works on that
            // child and not on the root.
            VehicleChopperAnim anim = root.AddComponent<VehicleChopperAnim>();
            anim.chopperParentTransform = body;
            anim.upRotorEngine = At("RotorUp", body, 0f, 3f, 0f).transform;
            anim.backRotorEngine = At("RotorBack", body, 0f, 2.5f, -6f).transform;
            // Blurred copies sit on each rotor's own transform.
            Kit.Set(anim, "fakePropellers", new[] { At("BlurUp", anim.upRotorEngine, 0f, 0f, 0f), At("BlurBack", anim.backRotorEngine, 0f, 0f, 0f) });
            Kit.Set(chopper, "vehicleAnim", anim);
            // A chopper audio script instead of the car one, but the same shared config.
            Kit.Set(chopper, "vehicleAudioScript", EngineSound<VehicleChopperAudio>(root));
            Kit.Set(chopper, "vehicleHornAudio", Sound(t, "Horn"));
            Kit.Set(chopper, "vehicleSirenAudio", Sound(t, "Siren"));
            Kit.Set(chopper, "collisionSound", Sound(t, "Collision"));
            Kit.Set(chopper, "vehicleLights", Parts("Light", t, 2, 0.5f));
            Kit.Set(chopper, "internalLights", Parts("CabinLight", t, 2, 2f));
            Kit.Set(chopper, "particles_GroundSmoke", Particles(t, "GroundSmoke", 0f));
            // Three wind objects in a row, 0.6 m apart.
            Kit.Set(chopper, "windsChopper", Parts("Wind", t, 3, 0f));
            GameObject snow = At("Snow", t, 0f, 2f, 0f);
            snow.AddComponent<ParticleSystem>();
            Kit.Set(chopper, "_snowParticles", snow);
            // Pilots are Maria, Karl and Sepp in that order, 3 m forward. The rescue view lists
            // whichever of them are active.
            Kit.Set(chopper, "_teamMatesDriving", Drivers(At("Pilots", t, 0f, 1.2f, 3f).transform));
            // Four skid points at ±1.2 m across and ±2.5 m along, front pair first.
            Kit.Set(chopper, "_landPosReferences", new[] { At("Skid0", t, -1.2f, 0.1f, 2.5f).transform, At("Skid1", t, 1.2f, 0.1f, 2.5f).transform,
                At("Skid2", t, -1.2f, 0.1f, -2.5f).transform, At("Skid3", t, 1.2f, 0.1f, -2.5f).transform });

            // cabin: the injured person on the stretcher, per mission (index = mission number - 1)
            Kit.Set(chopper, "blanketForInjured", At("Blanket", t, 0f, 1f, -2f));
            // Twenty slots, but only index 3 (mission 4) holds a figure; the other slots stay
            // null.
            GameObject[] injured = new GameObject[20];
            injured[3] = Figure("Mission4Injured", t, 0f, 1f, -2f);
            Kit.Set(chopper, "injuredInStretcher", injured);

            // winch at the side door: cable group, figures at the door and on the hook
            chopper._winchSideDoor = At("SideDoor", t, 1.5f, 1.2f, 0f).transform;
            // The closed pose sits where the door starts; the open pose is 1.5 m back.
            chopper._winchSideDoorClosedPos = At("SideDoorClosed", t, 1.5f, 1.2f, 0f).transform;
            chopper._winchSideDoorOpenPos = At("SideDoorOpen", t, 1.5f, 1.2f, -1.5f).transform;
            chopper._winchObjGroup = At("Winch", t, 1.8f, 2.5f, 0f).transform;
            // The hook hangs 9 m under the winch group. VehicleView multiplies _winchCurrentSize
            // by 9 to report metres down.
            chopper._winchCamTarget = At("Hook", chopper._winchObjGroup, 0f, -9f, 0f).transform;
            chopper._winchLockCam = At("WinchLookTarget", t, 1.8f, 0f, 0f).transform;
            Transform hook = chopper._winchCamTarget;
            // The team-mate figures hang on the hook in Maria, Karl, Sepp order. The winch view
            // reads only index 0 as "Maria on the hook".
            chopper._winchTeamMates = new[] { WinchFigure("WinchMaria", hook), WinchFigure("WinchKarl", hook), WinchFigure("WinchSepp", hook) };
            // The player's winch figure sits at the door, not on the hook; the hooked copy below
            // hangs from the hook.
            chopper._winchWithPlayer = WinchFigure("WinchPlayer", At("DoorSeat", t, 1.4f, 1.2f, 0f).transform);
            chopper._winchPlayerHooked = At("PlayerOnHook", chopper._winchCamTarget, 0f, 0f, 0f);
            // Starts hidden; the winch view reports "the player on the hook" only while it is
            // active.
            chopper._winchPlayerHooked.SetActive(false);
            // Twenty slots indexed by mission number minus one: slot 2 holds mission 3's
            // stretcher, slot 3 mission 4's. The view skips the null entries.
            chopper._winchNpcsFixed = new GameObject[20];
            chopper._winchNpcsFixed[2] = Figure("Mission3InjuredOnStretcher", chopper._winchCamTarget, 0f, 0f, 0f);
            chopper._winchNpcsFixed[3] = Figure("Mission4InjuredOnStretcher", chopper._winchCamTarget, 0f, 0f, 0f);

            // rear doors, proximity alarm
            Transform[] doors = RearDoors(t, 0.8f, 1.2f, -4.8f);
            chopper._rearDoorLeft = doors[0]; chopper._rearDoorLeftStartRot = doors[1]; chopper._rearDoorLeftOpenRot = doors[2];
            chopper._rearDoorRight = doors[3]; chopper._rearDoorRightStartRot = doors[4]; chopper._rearDoorRightOpenRot = doors[5];
            chopper._alarmUseBeep = true;
            chopper._alarmSound = Sound(t, "Alarm");
            // Four distance values go with one detection position, the chopper's own root.
            chopper._alarmDistanceCheck = new[] { 8f, 8f, 4f, 4f };
            chopper._alarmDetectionPos = new[] { t };
            return root;
        }

        /// <summary>Left door, its closed and open poses, then the same for the right door.</summary>
        static Transform[] RearDoors(Transform t, float x, float y, float z)
        {
            // Each door and both of its poses start at the same spot. Only the open pose is
            // turned.
            Transform[] doors = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                // The first three entries go on the left (-x), the last three on the right.
                float side = i < 3 ? -1f : 1f;
                doors[i] = At("RearDoor" + i, t, side * x, y, z).transform;
                // Only the third entry of each side is turned: -100° yaw on the left, +100° on the
                // right. The closed pose keeps the identity rotation.
                if (i % 3 == 2) doors[i].localRotation = Quaternion.Euler(0f, side * 100f, 0f);
            }
            return doors;
        }

        static GameObject WinchFigure(string name, Transform parent)
        {
            // An empty holder with the winch character script, and a Figure model as its child.
            GameObject figure = At(name, parent, 0f, 0f, 0f);
            figure.AddComponent<VehicleChopperWinchCharacter>();
            Figure("Model", figure.transform, 0f, 0f, 0f);
            return figure;
        }

        // ---------------------------------------------------------------- cut-scene chopper, NPC cars, waypoints

        /// <summary>The chopper of the cut-scenes: flies its waypoint path with a team mate on the winch and the rope
        /// stretcher (tagged "NPCStretcher", the injured person of mission 3 or 4 on it once laid there) hanging from the
        /// hook, then removes itself.</summary>
        static GameObject CutSceneChopper(string path, float lifeTime)
        {
            // A scene object of its own, unlike the player's chopper.
            GameObject root = Kit.Prefab("ChopperCutScene");
            Transform t = root.transform;
            // Starts at the path's first waypoint, the text before the first 'a'. "341a343" starts
            // at waypoint_341, so that waypoint must exist before this call.
            t.position = GameObject.Find("waypoint_" + path.Split('a')[0]).transform.position;
            VehicleChopperCutScene chopper = root.AddComponent<VehicleChopperCutScene>();
            Kit.Set(chopper, "defaultWpPath", path);
            // The path string is stored unchanged as defaultWpPath.
            Kit.Set(chopper, "rotationPower", 10f);
            Kit.Set(chopper, "moveSpeed", 6f);
            chopper._makeCamFollow = false;
            chopper.camPosToFollow = At("CamPosition", t, 0f, 5f, -14f).transform;
            // lifeTime goes to _autoKillTimer: 40 for mission 3's flyover, 90 for the gully
            // rescue.
            chopper._autoKillTimer = lifeTime;
            chopper.upRotorEngine = At("RotorUp", t, 0f, 3f, 0f).transform;
            chopper.backRotorEngine = At("RotorBack", t, 0f, 2.5f, -6f).transform;
            chopper._winchObjGroup = At("Winch", t, 1.8f, 2.5f, 0f).transform;
            // This hook hangs 6 m down, against 9 m on the player's chopper.
            chopper._winchTarget = At("Hook", chopper._winchObjGroup, 0f, -6f, 0f).transform;
            chopper._winchLockCam = At("WinchLookTarget", t, 1.8f, -4f, 0f).transform;
            // Figures in Maria, Karl, Sepp order.
            chopper._winchWithNPCs = new[] { Figure("WinchMaria", chopper._winchTarget, 0f, 0f, 0f),
                Figure("WinchKarl", chopper._winchTarget, 0f, 0f, 0f), Figure("WinchSepp", chopper._winchTarget, 0f, 0f, 0f) };
            // Index 0 of that array; GullyRescue sets this field to Sepp's id afterwards.
            chopper._teamMateOnWinch = 0;

            // The stretcher is a child of the chopper at (1.8, -4, 0) and carries the
            // "NPCStretcher" tag.
            VehicleChopperRopeStretcher stretcher = At("RopeStretcher", t, 1.8f, -4f, 0f).AddComponent<VehicleChopperRopeStretcher>();
            stretcher.gameObject.tag = "NPCStretcher";
            stretcher.blanketObj = At("Blanket", stretcher.transform, 0f, 0.2f, 0f);
            GameObject[] injured = new GameObject[20];
            // Only slots 2 and 3 are filled, named Mission3Injured and Mission4Injured, and both
            // start hidden. Their index is the mission number minus one.
            for (int i = 2; i < 4; i++)
            {
                injured[i] = Figure("Mission" + (i + 1) + "Injured", stretcher.transform, 0f, 0.1f, 0f);
                injured[i].SetActive(false);
            }
            Kit.Set(stretcher, "missionNpcInjureds", injured);
            return root;
        }

        /// <summary>A start spot on the road at one waypoint, facing the next.</summary>
        static Transform RoadStart(int at, int next)
        {
            // Both waypoints must already exist, or GameObject.Find returns null here.
            Vector3 from = GameObject.Find("waypoint_" + at).transform.position, to = GameObject.Find("waypoint_" + next).transform.position;
            Transform spot = Kit.Obj("NpcCarStart" + at, null, from).transform;
            // Faces the car from its start waypoint toward the next one. The spot has no parent,
            // so the rotation is world-space.
            spot.rotation = Quaternion.LookRotation(to - from);
            return spot;
        }

        static GameObject NpcCar(string path)
        {
            // Tagged "NPCVehicle", not "VehiclePlayer".
            GameObject root = Body("VehicleNpc", "NPCVehicle", 1200f, new Vector3(0f, 1f, 0f), new Vector3(1.8f, 1.2f, 4.2f));
            Transform t = root.transform;
            VehicleNpc car = root.AddComponent<VehicleNpc>();
            // Same wheel layout as the player vehicles; front pair 0 and 1, back pair 2 and 3.
            WheelCollider[] wheels = Wheels(t, 0.8f, 0.4f, 1.3f, 0.35f, 0.2f);
            Kit.Set(car, "frontWheels", new[] { wheels[0], wheels[1] });
            Kit.Set(car, "backWheels", new[] { wheels[2], wheels[3] });
            // The car gets no Seats, sirens or drivers, only driving, sound and lights.
            Kit.Set(car, "centerOfMass", At("CenterOfMass", t, 0f, 0.3f, 0f).transform);
            WheelScript<VehicleCarWheel>(car, wheels, Meshes(wheels), new[] { true, true, false, false });
            Kit.Set(car, "vehicleAudioScript", EngineSound<VehicleCarAudio>(root));
            Kit.Set(car, "vehicleLights", Parts("Light", t, 2, 0.8f));
            Kit.Set(car, "breakLights", Parts("BrakeLight", t, 2, 0.8f));
            Kit.Set(car, "backLights", Parts("ReverseLight", t, 2, 0.8f));
            // The path string is handed to the car unchanged.
            car._startingPath = path;
            return root;
        }

        /// <summary>Waypoints "waypoint_N" (found by name): the NPC cars' loop road 101..112 under WaypointsVehicles,
        /// the tracked vehicle's ride 201..208 (204 a spur off it) and the cut-scene chopper's path 301..305 under WaypointsX.</summary>
        static void Waypoints()
        {
            // Root of the NPC road.
            Transform road = Kit.Obj("WaypointsVehicles").transform;
            for (int i = 0; i < 12; i++)
            {
                // Twelve points, 30° apart.
                float a = i * Mathf.PI / 6f;
                // An ellipse around (Yard.x + 35, 22) = (155, 22), 20 m wide in x and 12 m in z.
                // Waypoint 101 lands at (135, 0, 22) and waypoint 104 at (155, 0, 10).
                At("waypoint_" + (101 + i), road, Yard.x + 35f - Mathf.Cos(a) * 20f, 0f, 22f - Mathf.Sin(a) * 12f).tag = "Waypoint";
            }
            // Holds the tracked ride and the flight path. WaypointPath finds this same object by
            // name to add the rescue paths.
            Transform paths = Kit.Obj("WaypointsX").transform;
            float[] ride = { 4.5f, 92f, 6f, 108f, 12f, 122f, 30f, 150f, 24f, 132f, 70f, 132f, 56f, 137f, 40f, 137f };
            // x/z pairs at ground level. Waypoint 201 lands at (124.5, 0, 92).
            for (int i = 0; i < 8; i++) At("waypoint_" + (201 + i), paths, Yard.x + ride[i * 2], 0f, ride[i * 2 + 1]).tag = "Waypoint";
            float[] flight = { -20f, 60f, 0f, 90f, 20f, 115f, 45f, 128f, 80f, 135f };
            // Five points, all 25 m up. Waypoint 301 lands at (100, 25, 60).
            for (int i = 0; i < 5; i++) At("waypoint_" + (301 + i), paths, Yard.x + flight[i * 2], 25f, flight[i * 2 + 1]).tag = "Waypoint";
        }

        // ---------------------------------------------------------------- missions

        static MissionStep Step(string description, _MissionActions action, int text, params _PlayerProhibitedActions[] prohibited)
        {
            // Builds a fresh step each call, so no step object is shared.
            MissionStep step = new MissionStep();
            step.designerDescription = description;
            step._actionNeeded = action;
            // Passed through unchanged; the rescues use -1 for cut-scene steps.
            step._textInstructionsNumber = text;
            // Prohibited actions are appended to the step's list, which must already exist on
            // MissionStep.
            step._prohibitedActions.AddRange(prohibited);
            return step;
        }

        /// <summary>A mission prefab: its data, texts, player start, team mates and the player's vehicles at their spots
        /// (x, z, heading in the yard; the empty airfield slot is skipped).</summary>
        static MissionBehavior Mission(int id, string name, _DayTime day, _FogCondition fog, _WindCondition wind, _ClimateCondition snow,
            float[] player, float[] spots, GameObject[] vehicles, GameObject[] teamMates, List<MissionStep> steps)
        {
            // Builds a prefab named "Mission" + id.
            GameObject root = Kit.Prefab("Mission" + id);
            MissionBehavior mission = root.AddComponent<MissionBehavior>();
            // Fills the MissionData object the component already holds, fetched through Kit.Get.
            MissionData data = (MissionData)Kit.Get(mission, "missionData");
            data._SetID(id);
            data._SetMissionName(name);
            Kit.Set(data, "dayTime", day);
            Kit.Set(data, "fogCondition", fog);
            Kit.Set(data, "windCondition", wind);
            Kit.Set(data, "climateSnow", snow);
            // Two language files, English then German, named after the mission id.
            Kit.Set(mission, "file_languages", new[] { Kit.Text("Missions/Mission" + id + "_English.xml"), Kit.Text("Missions/Mission" + id + "_German.xml") });
            Kit.Set(mission, "playerStartEquipped", true);
            Kit.Set(mission, "playerStartPosition", Spot(root.transform, "PlayerStart", player[0], 0f, player[1], player[2]));
            // The camera sits 3 m up and 6 m toward -z from the player start. This does not follow
            // the heading, so it is behind the player only for heading 0.
            Kit.Set(mission, "camStartPosition", Spot(root.transform, "CamStart", player[0], 3f, player[1] - 6f, player[2]));
            Transform[] vehicleSpots = new Transform[vehicles.Length];
            bool[] spawn = new bool[vehicles.Length];
            // Spots hold three floats per vehicle slot (x, z, heading). Slot i reads spots[i*3] to
            // spots[i*3+2], so spots needs three entries for every slot.
            for (int i = 0; i < vehicles.Length; i++)
            {
                // A null slot spawns nothing and keeps a null start position, but its three floats
                // are still counted.
                spawn[i] = vehicles[i] != null;
                if (spawn[i]) vehicleSpots[i] = Spot(root.transform, vehicles[i].name + "Start", spots[i * 3], 0f, spots[i * 3 + 1], spots[i * 3 + 2]);
            }
            Kit.Set(mission, "vehicles", vehicles);
            Kit.Set(mission, "vehiclesSpawnOnStart", spawn);
            Kit.Set(mission, "vehiclesStartPositions", vehicleSpots);
            Transform[] teamMateSpots = new Transform[teamMates.Length];
            // Team mates stand in a row 2, 3, … m to the +x side of the player, with the player's
            // heading.
            for (int i = 0; i < teamMates.Length; i++) teamMateSpots[i] = Spot(root.transform, "TeamMateStart" + i, player[0] + 2f + i, 0f, player[1], player[2]);
            Kit.Set(mission, "teamMatesAvailable", teamMates);
            Kit.Set(mission, "teamMatesStartPositions", teamMateSpots);
            // The list is stored as is, so the rescues append to the same list the mission uses.
            mission.missionSteps = steps;
            return mission;
        }

        /// <summary>A place in the yard (x, z and heading relative to it), under the mission prefab.</summary>
        static Transform Spot(Transform parent, string name, float x, float y, float z, float heading = 0f)
        {
            // Positions are Yard-relative: (x, y, z) lands at (120 + x, y, z), and the rotation is
            // set in world space.
            Transform spot = Kit.Obj(name, parent, Yard + new Vector3(x, y, z)).transform;
            // The heading is a world yaw in degrees.
            spot.rotation = Quaternion.Euler(0f, heading, 0f);
            return spot;
        }

        /// <summary>Mission 3: the ATV to a marker, the stretcher cart hooked to it, the snowmobile and the tracked vehicle
        /// to their markers; then Maria drives the tracked vehicle along the waypoints, sirens on, with the player in the
        /// back, while the cut-scene chopper flies over with the rope stretcher.</summary>
        static GameObject Mission3(GameObject[] vehicles)
        {
            // Flags passed to Step to block the other vehicles during a step.
            const _PlayerProhibitedActions noATV = _PlayerProhibitedActions.cannotUseATV, noSnowMobile = _PlayerProhibitedActions.cannotUseSnowMobile,
                noTracked = _PlayerProhibitedActions.cannotUseTracked, stayIn = _PlayerProhibitedActions.cannotGetOutOfVehicle;
            // Step indices matter: the lines below fill steps 0 to 8 by position.
            List<MissionStep> steps = new List<MissionStep>
            {
                Step("walk to the ATV", _MissionActions.goTo_simple, 0),
                Step("get on the ATV", _MissionActions.vehicleATV_enterAsDriver, 1, noSnowMobile, noTracked),
                Step("ATV to the marker", _MissionActions.reachLocation_byATV, 2, stayIn),
                Step("hook the cart", _MissionActions.connectStretcherTo_ATV, 3, noSnowMobile, noTracked),
                Step("snowmobile to the marker", _MissionActions.reachLocation_bySnowMobile, 4, noTracked),
                Step("tracked vehicle to the marker", _MissionActions.reachLocation_byTracked, 5, noATV, noSnowMobile),
                Step("get out", _MissionActions.vehicle_getOut, 6),
                Step("Maria drives, get in the back", _MissionActions.vehicleTracked_enterBackSeat1, 7, noATV, noSnowMobile),
                Step("ride along", _MissionActions.reachLocation_byTracked, 8, stayIn)
            };
            // The spot triples follow the slot order. ATV at (0, 2.5), ATV cart at (-3, 41),
            // snowmobile at (-1.5, 51) facing 180°, snow cart at (-8, 60), the null slot, tracked
            // at (4.5, 44), chopper at (85, 112).
            MissionBehavior mission = Mission(3, "Vehicles", _DayTime.morning, _FogCondition.fog20, _WindCondition.wind20, _ClimateCondition.snow20,
                new[] { 0f, -3f, 0f }, new[] { 0f, 2.5f, 0f, -3f, 41f, 0f, -1.5f, 51f, 180f, -8f, 60f, 0f, 0f, 0f, 0f, 4.5f, 44f, 0f, 85f, 112f, 0f },
                vehicles, new[] { TeamMatePrefabs[0], TeamMatePrefabs[1] }, steps);
            Transform t = mission.transform;
            steps[0]._destinyMarker = Spot(t, "MarkerWalk", 0f, 0f, 1f);
            steps[2]._destinyMarker = Spot(t, "MarkerATV", 0f, 0f, 40f);
            steps[4]._destinyMarker = Spot(t, "MarkerSnowMobile", -1.5f, 0f, 44f);
            steps[5]._destinyMarker = Spot(t, "MarkerTracked", 4.5f, 0f, 75f);
            // The rear doors open when the tracked vehicle is reached, close when the player gets
            // out, and open again for boarding the back.
            steps[5]._forceOpenTrackedRearDoor = true;
            steps[6]._forceCloseTrackedRearDoor = true;
            steps[7]._forceOpenTrackedRearDoor = true;
            steps[7]._teamMatesAsDrivers.Add(new MissionStepTeamMateAsDriver { _teamMate = _TeamMateID.teamMate1_Maria, _vehicle = _VehicleType.tracked, _setDriving = true });
            // The last step drives the tracked ride along with the cut-scene chopper.
            MissionStep ride = steps[8];
            ride._forceCloseTrackedRearDoor = true;
            ride._destinyMarker = Spot(t, "MarkerBase", 70f, 0f, 132f);
            // The path string goes to the AI unchanged.
            ride._vehiclesAiWaypoints.Add(new MissionStepVehicleAiWaypoints { _vehicle = _VehicleType.tracked, _waypoints = "201a203,205,208r206" });
            ride._vehiclesAiForceSirens.Add(new MissionStepVehicleAiSiren { _vehicle = _VehicleType.tracked, _sirenON = true });
            // A second cut-scene chopper, living 40 before removing itself.
            ride._actionObject = CutSceneChopper("301a305", 40f);
            ride._chopperWinch.Add(new MissionStepChopperWinch { _vehicle = _VehicleType.choperFake, _useWinch = true });
            // Must come last: CliffRescue appends its steps after the nine above and counts from
            // the list's current length.
            CliffRescue(mission);
            return mission.gameObject;
        }

        /// <summary>Mission 4: Maria boards the chopper with the player; the chopper to a marker in the air, the winch
        /// lowering Maria (hidden in the cabin meanwhile) and raising her with the injured climber on the stretcher, then
        /// back to the base's helipad, landing and getting out; then the skier in the gully (GullyRescue).</summary>
        static GameObject Mission4(GameObject[] vehicles)
        {
            // Same prohibition flags as mission 3.
            const _PlayerProhibitedActions noATV = _PlayerProhibitedActions.cannotUseATV, noSnowMobile = _PlayerProhibitedActions.cannotUseSnowMobile,
                noTracked = _PlayerProhibitedActions.cannotUseTracked, stayIn = _PlayerProhibitedActions.cannotGetOutOfVehicle;
            List<MissionStep> steps = new List<MissionStep>
            {
                Step("walk to the chopper", _MissionActions.goTo_simple, 0),
                Step("board the chopper", _MissionActions.vehicleChopper_enterAsDriver, 1, noATV, noSnowMobile, noTracked),
                Step("fly to the marker", _MissionActions.reachLocation_byChopper, 2),
                Step("open the side door", _MissionActions.vehicleChopper_openSideDoor, 3, stayIn),
                Step("winch on", _MissionActions.vehicleChopper_winchTurnON, 4, stayIn),
                Step("lower Maria", _MissionActions.vehicleChopper_winchAtMax, 5, stayIn),
                Step("raise Maria and the stretcher", _MissionActions.vehicleChopper_winchAtMin, 6, stayIn),
                Step("winch off", _MissionActions.vehicleChopper_winchTurnOFF, 7, stayIn),
                Step("close the side door", _MissionActions.vehicleChopper_closeSideDoor, 8, stayIn),
                Step("fly back to the helipad", _MissionActions.reachLocation_byChopper, 9),
                Step("land and get out", _MissionActions.vehicle_getOut, 10)
            };
            // The spot layout matches mission 3's; the chopper starts at (-37, -30).
            MissionBehavior mission = Mission(4, "Winch", _DayTime.afternoon, _FogCondition.fog40, _WindCondition.wind60, _ClimateCondition.snow60,
                new[] { -40f, -34f, 0f }, new[] { -50f, 44f, 0f, -50f, 39f, 0f, -44f, 44f, 0f, -40.5f, 43.5f, 0f, 0f, 0f, 0f, -74f, -60f, 0f, -37f, -30f, 0f },
                vehicles, new[] { TeamMatePrefabs[0], TeamMatePrefabs[1] }, steps);
            Transform t = mission.transform;
            // Overwrites the row of team-mate start spots that Mission just set: Maria near the
            // player, Karl at the base.
            Kit.Set(mission, "teamMatesStartPositions", new[] { Spot(t, "MariaStart", -43f, 0f, -34f), Spot(t, "KarlAtBase", -46f, 0f, 47f) });
            steps[1]._teamMatesToVehicles.Add(new MissionStepTeamMateToVehicle { _teamMate = _TeamMateID.teamMate1_Maria, _vehiclePosition = _VehicleAnimationType.chopperPassenger });
            // Maria is hidden from the lowering step and shown again at the door-closing step.
            steps[5]._teamMatesToHide.Add(new MissionStepTeamMateHide { _teamMate = _TeamMateID.teamMate1_Maria, _hide = true });
            steps[8]._teamMatesToHide.Add(new MissionStepTeamMateHide { _teamMate = _TeamMateID.teamMate1_Maria, _hide = false });
            steps[0]._destinyMarker = Spot(t, "MarkerWalk", -40f, 0f, -31f);
            steps[2]._destinyMarker = Spot(t, "MarkerRescue", -37f, 15f, 10f);
            steps[2]._setMarkerBig = true;
            // Steps 3 to 8 (side door to closing it) keep the chopper hovering.
            for (int i = 3; i < 9; i++) steps[i]._chopperHoldInAir = true;
            steps[3]._chopperWinch.Add(new MissionStepChopperWinch { _vehicle = _VehicleType.chopper, _useWinch = true, _teamMate = _TeamMateID.teamMate1_Maria });
            steps[6]._chopperShowInjuredOnWinch = true;
            steps[7]._chopperShowInjuredOnWinch = true;
            steps[8]._chopperShowInjuredInside = true;
            steps[8]._chopperWinch.Add(new MissionStepChopperWinch { _vehicle = _VehicleType.chopper, _useWinch = false });
            // Same Yard-relative helipad spot GullyRescue's steps work from.
            steps[9]._destinyMarker = Spot(t, "MarkerHelipad", -37f, 0f, 40f);
            // Reaching the helipad switches the day to night.
            steps[9]._changeDayAspects.Add(new MissionStepDayAspects { _newDayTime = _DayTime.night });
            // Appends the gully steps after step 10, so it must run after every index above is
            // set.
            GullyRescue(mission);
            return mission.gameObject;
        }

        // ---------------------------------------------------------------- the view

        /// <summary>A place in whole metres, or on a grid of that many metres for what moves fast.</summary>
        static string Place(Transform t, int grid = 1)
        {
            // Divides by the grid, rounds, then multiplies back. (123.4, 7.6, -12.6) on a grid of
            // 5 becomes (24.68, 1.52, -2.52), then (25, 2, -3), so "(125, 10, -15)". A half such
            // as 2.5 rounds to the even neighbour under Mathf.RoundToInt.
            Vector3 p = t.position / grid;
            return "(" + Mathf.RoundToInt(p.x) * grid + ", " + Mathf.RoundToInt(p.y) * grid + ", " + Mathf.RoundToInt(p.z) * grid + ")";
        }

        static string OnOff(bool on) { return on ? "on" : "off"; }

        /// <summary>
        /// Judges a whole set of parts by its first element; an empty array throws here.
        /// </summary>
        static bool Shown(GameObject[] parts) { return parts[0].activeSelf; }

        /// <summary>What the screen shows of a ground vehicle: engine, speed and place while it runs, the team mate driving
        /// it; steering and wheels; lights, siren beacons and sound, horn.</summary>
        static void WatchGroundVehicle(ViewReport view, string name, System.Func<MonoBehaviour> vehicle)
        {
            // The vehicle getter runs on every check, so the view always reads the current
            // Instance.
            view.Watch(name, () =>
            {
                MonoBehaviour v = vehicle();
                bool engine = (bool)Kit.Get(v, "engineON");
                // The first active driver figure is the one reported.
                GameObject driver = System.Array.Find((GameObject[])Kit.Get(v, "_teamMatesDriving"), d => d.activeSelf);
                // Speed is rounded to steps of 5: 13 gives 15, 12 gives 10. A running vehicle's
                // place uses a 5 m grid, a parked one whole metres.
                return "engine " + OnOff(engine) + (engine ? ", speed " + Mathf.RoundToInt((float)Kit.Get(v, "currentSpeed") / 5f) * 5 + ", at " + Place(v.transform, 5) : ", parked at " + Place(v.transform))
                    + (driver != null ? ", " + driver.name.Substring(6) + " driving" : "");
            });
            view.Watch(name + " wheels", () =>
            {
                // Only the front-left wheel is read, for steering, rolling and braking.
                WheelCollider front = ((WheelCollider[])Kit.Get(vehicle(), "frontWheels"))[0];
                // A wheel counts as rolling above 1 rpm either way; steering is shown in 5-degree
                // steps.
                return "steered " + Mathf.RoundToInt(front.steerAngle / 5f) * 5 + " degrees, " + (Mathf.Abs(front.rpm) > 1f ? "rolling" : "still") + (front.brakeTorque > 0f ? ", braked" : "");
            });
            view.Watch(name + " lights", () =>
            {
                MonoBehaviour v = vehicle();
                GameObject[] sirens = (GameObject[])Kit.Get(v, "vehicleSirens");
                // Beacons count as turning only if the first beacon is active and its rotator
                // enabled. The siren and horn come from whether their sources are playing.
                return "headlights " + OnOff(Shown((GameObject[])Kit.Get(v, "vehicleLights"))) + ", brake lights " + OnOff(Shown((GameObject[])Kit.Get(v, "breakLights")))
                    + ", beacons " + (sirens[0].activeSelf && sirens[0].GetComponent<RotateGameObject>().enabled ? "turning" : "still") + ", siren " + OnOff(((AudioSource)Kit.Get(v, "vehicleSirenAudio")).isPlaying)
                    + ", horn " + OnOff(((AudioSource)Kit.Get(v, "vehicleHornAudio")).isPlaying);
            });
        }

        /// <summary>A stretcher cart: hooked to its vehicle, or where it stands.</summary>
        static void WatchCart(ViewReport view, string vehicle, System.Func<MonoBehaviour> cart)
        {
            // Hooked or not comes from _stretcherIsConnected; an unhooked cart is placed to the
            // whole metre.
            view.Watch(vehicle + " cart", () => (bool)Kit.Get(cart(), "_stretcherIsConnected") ? "hooked to the " + vehicle : "at " + Place(cart().transform));
        }

        /// <summary>The vehicles and the weather as the screen shows them, printed as "view: WHAT = VALUE" on change.</summary>
        static void VehicleView(SceneGame game)
        {
            // Each Watch entry reports under its own label.
            ViewReport view = Kit.Obj("VehicleView").AddComponent<ViewReport>();
            WatchGroundVehicle(view, "ATV", () => VehicleATV.Instance);
            WatchGroundVehicle(view, "snowmobile", () => VehicleSnowMobile.Instance);
            WatchGroundVehicle(view, "tracked", () => VehicleTracked.Instance);
            WatchCart(view, "ATV", () => VehicleCart.Instance);
            WatchCart(view, "snowmobile", () => VehicleCartSnow.Instance);
            view.Watch("tracked tracks", () =>
            {
                Animator tracks = VehicleTracked.Instance.GetComponent<Animator>();
                // Shows the animator's playback speed to one decimal, with "backwards" when its
                // "speed" parameter is below zero.
                return "speed " + tracks.speed.ToString("0.0") + (tracks.GetFloat("speed") < 0f ? " backwards" : "");
            });
            // DeltaAngle maps the 0..360 Euler reading to ±180, so a door turned -100° (read as
            // 260) gives -100 and counts as open. Past 50° means more than halfway toward the 100°
            // open pose.
            view.Watch("tracked rear doors", () => Mathf.Abs(Mathf.DeltaAngle(0f, VehicleTracked.Instance._rearDoorLeft.localEulerAngles.y)) > 50f ? "open" : "closed");
            view.Watch("chopper", () =>
            {
                VehicleChopper c = VehicleChopper.Instance;
                // The place is on a 5 m grid while the engine runs, whole metres otherwise.
                return "engine " + OnOff(c.engineON) + (c.currentEngineStartingTimer > 0f ? ", rotor spinning up" : "") + ", at " + Place(c.transform, c.engineON ? 5 : 1)
                    + ", heading " + Mathf.RoundToInt(c.transform.eulerAngles.y / 5f) * 5 % 360;
            });
            view.Watch("chopper winch", () =>
            {
                VehicleChopper c = VehicleChopper.Instance;
                // Hook depth is the winch size times 9, matching the 9 m hook offset in Chopper;
                // 0.5 shows as 5 m ("4.5" rounds to the even 4).
                return "side door " + (c._winchDoorOpen ? "open" : "closed") + ", winch " + (c._winchObjGroup.gameObject.activeSelf ? "shown, hook " + Mathf.RoundToInt(c._winchCurrentSize * 9f) + " m down" : "hidden")
                    + (c._winchTeamMates[0].activeSelf ? ", Maria on the hook" : "") + (System.Array.Exists(c._winchNpcsFixed, f => f != null && f.activeSelf) ? ", stretcher on the hook" : "")
                    + (c._winchPlayerHooked.activeSelf ? ", the player on the hook" : "")
                    + (((GameObject)Kit.Get(c, "blanketForInjured")).activeSelf ? ", stretcher inside" : "");
            });
            // Reads the current cut-scene chopper and its rope stretcher, both on a 5 m grid.
            view.Watch("cut-scene chopper", () => "at " + Place(VehicleChopperCutScene.Instance.transform, 5) + ", rope stretcher at " + Place(VehicleChopperRopeStretcher.Instance.transform, 5)
                + (System.Array.Exists((GameObject[])Kit.Get(VehicleChopperRopeStretcher.Instance, "missionNpcInjureds"), f => f != null && f.activeSelf) ? ", the injured person on it" : ""));
            for (int i = 0; i < 2; i++)
            {
                int k = i;
                // Each entry takes the k-th VehicleNpc that FindObjectsOfType returns at that
                // moment.
                view.Watch("NPC car " + (k + 1), () =>
                {
                    VehicleNpc car = GameObject.FindObjectsOfType<VehicleNpc>()[k];
                    // The turning timer is checked before the avoiding timer, so a car doing both
                    // shows as swerving.
                    return car._sirenCheck_turnTimer > 0f ? "swerving for a siren" : car._sirenCheck_timerToAvoid > 0f ? "braking for a siren" : "driving";
                });
            }
            // Fetched once, so the weather entry keeps reading this same sky object.
            TOD_Sky sky = (TOD_Sky)Kit.Get(game, "skyClimate");
            // Lists every active climate object with its emission rate.
            view.Watch("weather", () => game._currentDayTime + " (" + sky.hour + " h), fog " + sky.fogginess + ", wind " + sky.windSpeed + ", clouds " + sky.cloudCoverage
                + ", snow " + string.Join(" ", System.Array.ConvertAll(System.Array.FindAll((GameObject[])Kit.Get(game, "climateConditionControl"), c => c.activeSelf), c => c.name + " " + c.GetComponent<ParticleSystem>().emissionRate + "/s")));
        }

        /// <summary>SceneGame's climate objects: one per _ClimateCondition, the snow falling at its rate.</summary>
        static void Climate(SceneGame game)
        {
            // Seven rates, paired by index with _ClimateCondition's declared names, so the rates
            // follow the enum's order.
            float[] rates = { 0f, 45f, 90f, 150f, 220f, 300f, 400f };
            // The names are taken by position, so the enum needs at least as many names as there
            // are rates.
            string[] names = System.Enum.GetNames(typeof(_ClimateCondition));
            GameObject[] climate = new GameObject[rates.Length];
            Transform parent = Kit.Obj("Climate").transform;
            for (int i = 0; i < climate.Length; i++)
            {
                climate[i] = At("Climate_" + names[i], parent, 0f, 30f, 0f);
                // Each condition's snow falls from 30 m up at its own emission rate.
                climate[i].AddComponent<ParticleSystem>().emissionRate = rates[i];
                // Only the first object starts active.
                climate[i].SetActive(i == 0);
            }
            // SceneGame gets the array in enum order; VehicleView lists the active ones.
            Kit.Set(game, "climateConditionControl", climate);
        }
    }
}
