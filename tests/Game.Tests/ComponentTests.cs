// The components that no scene of the game holds, each on objects that a scene of the test places: the credits
// scroll, the loading widgets, the two debug cameras and the car colour.
using System;
using Host;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ComponentTests
    {
        /// <summary>A scene built by this code, with the InputManager that hands on the player's input, started with these input lines.</summary>
        static GameRun Scene(Action build, params string[] input)
        {
            // The GameRun is made first because its constructor resets the engine. The test scene
            // is registered after that reset.
            GameRun run = new GameRun();
            // The build callback runs when the scene loads, after the InputManager object is
            // created. Each test scene therefore also holds the input path the game uses.
            Engine.RegisterScene("Components", null, () => { Kit.Obj("InputManager").AddComponent<InputManager>(); build(); });
            // The scene is queued for the next frame; the caller drives the run with Until.
            return run.Start("Components", input);
        }

        [Fact]
        public void TheCreditsScrollUpAtTheirSpeedAndStartAgainFromTheWindowsBottomPastItsTop()
        {
            Transform content = null;
            Mask mask = null;
            Image background = null;
            using (GameRun run = Scene(() =>
            {
                GameObject window = Kit.UIObj("Window");
                ((RectTransform)window.transform).sizeDelta = new Vector2(100f, 200f);
                mask = window.AddComponent<Mask>();
                // The mask starts disabled and the background starts opaque white. The frame-24
                // checks therefore show that scrolling turned the mask on and made the background
                // transparent.
                mask.enabled = false;
                background = window.AddComponent<Image>();
                content = Kit.UIObj("Content", window.transform).transform;
                ((RectTransform)content).sizeDelta = new Vector2(100f, 300f);
                Scrollingtext scroll = content.gameObject.AddComponent<Scrollingtext>();
                scroll.ScrollWindow = window;
                // A speed of 600 a second is 10 a frame at 60 frames a second.
                scroll.ScrollSpeed = 600f;
                scroll.StartOffset = 155f;
                scroll.mask = mask;
                scroll.textBackground = background;
            }))
            {
                run.Until(24);
                // 395 is the StartOffset of 155 plus 24 steps of 10.
                Assert.Equal(395f, content.localPosition.y, 2);
                Assert.True(mask.enabled);
                Assert.Equal(0f, background.color.a);
                run.Until(26);
                // Between frames 24 and 26 the content passed its upper limit and started again
                // from below. -90 fits one step of 10 above -100, which is half the window's 200
                // height below its centre.
                Assert.Equal(-90f, content.localPosition.y, 2);
            }
        }

        [Fact]
        public void TheLoadingFillRefillsAtItsSpeedAndTheTwoSpinnersTurnAtTheirsInOppositeDirections()
        {
            Image fill = null;
            Transform left = null, right = null;
            using (GameRun run = Scene(() =>
            {
                fill = Kit.UIObj("Fill").AddComponent<Image>();
                // A speed of 2 fills at 2 a second, which is 1/30 a frame.
                fill.gameObject.AddComponent<loadingcolorful>().speed = 2f;
                left = Kit.UIObj("Left").transform;
                // Both spinners are set to 60 degrees a second, which is 1 degree a frame.
                left.gameObject.AddComponent<SimpleLoading>().rotateSpeed = 60f;
                right = Kit.UIObj("Right").transform;
                right.gameObject.AddComponent<rotatetotate>().rotateSpeed = 60f;
            }))
            {
                run.Until(15);
                // 15 frames of 1/30 give 0.5.
                Assert.Equal(0.5f, fill.fillAmount, 3);
                // The left spinner turns the negative way, so -15 degrees reads back as 345. The
                // right one reads +15.
                Assert.Equal(345f, left.eulerAngles.z, 2);
                Assert.Equal(15f, right.eulerAngles.z, 2);
                run.Until(45);
                // The fill reaches 1 at frame 30, and the next frame resets it to 0 instead of
                // adding. The 14 frames from 32 to 45 then give 14/30, as the loading bar in
                // CoreTests also shows.
                Assert.Equal(14f / 30f, fill.fillAmount, 3);
            }
        }

        [Fact]
        public void TheFreeflightCameraMovesWithTheLeftStickFastWhileButton3IsHeldAndTurnsWithTheMouseOnlyWhileTheRightButtonIsHeld()
        {
            Transform cam = null;
            // The stick is forward from frame 1, Button3 is held from 31, and the stick points
            // left from 32 to 44 with Button3 released at 38. The mouse then moves at 50 with no
            // button held, and again at 60 and 61 with Mouse1 down.
            using (GameRun run = Scene(() => cam = Kit.Obj("FreeflightCamera").AddComponent<FreeflightCamera>().transform,
                "1 axis Left Stick Y = 1", "31 hold Button3", "32 axis Left Stick Y = 0", "32 axis Left Stick X = -1", "38 release Button3", "44 axis Left Stick X = 0",
                "50 mouseaxis Mouse X = 9", "60 keydown Mouse1", "60 mouseaxis Mouse X = 9", "61 mouseaxis Mouse Y = 40"))
            {
                run.Until(50);
                Assert.Equal(-6f, cam.position.x, 3);
                Assert.Equal(5f + 50f / 60f, cam.position.z, 3);
                // The frame-50 mouse move came with the right button up, so the yaw is still 0.
                Assert.Equal(0f, cam.eulerAngles.y, 3);
                run.Until(60);
                // Mouse1 goes down at frame 60, and that frame's Mouse X of 9 turns the camera to
                // 45 degrees.
                Assert.Equal(45f, cam.eulerAngles.y, 3);
                run.Until(61);
                // The large Mouse Y move leaves the view 0.5 degrees short of straight up, not
                // past it.
                Assert.Equal(0.5f, Vector3.Angle(cam.forward, Vector3.up), 2);
            }
        }

        [Fact]
        public void TheIsoCameraFollowsItsTargetFromBehindAtItsDistanceAndHeight()
        {
            Transform cam = null;
            using (GameRun run = Scene(() =>
            {
                // The target stands at (10, 0, 20) facing +x (yaw 90), so behind it means toward
                // smaller x.
                Transform target = Kit.Obj("Target", null, new Vector3(10f, 0f, 20f)).transform;
                target.eulerAngles = new Vector3(0f, 90f, 0f);
                // Kit.Set assigns the named member, here the camera's target.
                cam = Kit.Set(Kit.Obj("CameraIso").AddComponent<CameraIso>(), "player_target", target).transform;
            }))
            {
                // 600 frames give the following camera time to settle.
                run.Until(600);
                // The camera ends 8 behind the target on x, 5 above it, and at the same z, facing
                // the target's way.
                Assert.Equal(2f, cam.position.x, 2);
                Assert.Equal(5f, cam.position.y, 2);
                Assert.Equal(20f, cam.position.z, 2);
                Assert.Equal(90f, cam.eulerAngles.y, 1);
            }
        }

        [Fact]
        public void TheIsoCameraInFlyModeRisesWithPageUpAndSinksTwiceAsFastWithPageDownAndLeftShift()
        {
            Transform cam = null;
            // flyModeON is set before the first frame. PageUp is held from frames 1 to 30, then
            // PageDown is held together with LeftShift.
            using (GameRun run = Scene(() => cam = Kit.Set(Kit.Obj("CameraIso").AddComponent<CameraIso>(), "flyModeON", true).transform,
                "1 keydown PageUp", "31 keyup PageUp", "31 keydown PageDown", "31 keydown LeftShift"))
            {
                run.Until(30);
                // The climb gives 1 unit of height over those 30 frames.
                Assert.Equal(1f, cam.position.y, 3);
                run.Until(60);
                // The next 30 frames drop 2 units, to -1: twice the rise speed.
                Assert.Equal(-1f, cam.position.y, 3);
            }
        }

        [Fact]
        public void TheCarColourGoesToTheRenderersMaterialAtItsIndexAtStart()
        {
            Renderer body = null;
            using (GameRun run = Scene(() =>
            {
                body = Kit.Obj("Car").AddComponent<MeshRenderer>();
                body.material = new Material((Shader)null);
                // carColor is set before Start runs and is checked after one frame.
                body.gameObject.AddComponent<CarColor>().carColor = Color.yellow;
            }))
            {
                run.Until(1);
                // With the component's default index, the colour lands on the first material.
                Assert.Equal(Color.yellow, body.materials[0].color);
            }
        }
    }
}
