// The engine behaviour the boot scripts rest on, and the small widgets and helpers of the first build.
using System.Collections;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        [Fact]
        public void LoadingBarFillsAtItsSpeedThenStartsAgainFromEmpty()
        {
            using (new GameRun())
            {
                loadingbar bar = null;
                Engine.Build(() =>
                {
                    GameObject go = new GameObject("Bar", typeof(RectTransform));
                    go.AddComponent<Image>();
                    bar = go.AddComponent<loadingbar>();
                    bar.speed = 0.5f;
                });
                Image image = bar.GetComponent<Image>();
                Engine.Run(61);
                Assert.InRange(image.fillAmount, 0.49f, 0.51f);
                Engine.Run(60);
                Assert.Equal(1f, image.fillAmount);
                Engine.Run(1);
                Assert.Equal(0f, image.fillAmount);
            }
        }

        [Fact]
        public void SimpleRotateTurnsInStepsOfSeventyTwoDegrees()
        {
            using (new GameRun())
            {
                simplerotate rotate = null;
                Engine.Build(() =>
                {
                    GameObject go = new GameObject("Spinner", typeof(RectTransform));
                    go.AddComponent<Image>();
                    rotate = go.AddComponent<simplerotate>();
                    rotate.rotateSpeed = 5f;
                });
                Engine.Run(37);
                Assert.Equal(360f - 216f, rotate.transform.eulerAngles.z, 2);
                Engine.Run(12);
                Assert.Equal(360f - 288f, rotate.transform.eulerAngles.z, 2);
            }
        }

        [Fact]
        public void TriangulatorSplitsAConcavePolygonAndFlipsYWhenAsked()
        {
            Vector2[] arrow = { new Vector2(0, 0), new Vector2(2, 1), new Vector2(4, 0), new Vector2(2, 3) };
            int[] triangles = new AmplifyImpostors.Triangulator(arrow, false).Triangulate();
            Assert.Equal(new[] { 3, 2, 1, 1, 0, 3 }, triangles);
            float area = 0f;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector2 a = arrow[triangles[i]], b = arrow[triangles[i + 1]], c = arrow[triangles[i + 2]];
                area += Mathf.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) * 0.5f;
            }
            Assert.Equal(4f, area, 3);
            Assert.Equal(-2f, new AmplifyImpostors.Triangulator(arrow, true).Points[3].y);
        }

        [Fact]
        public void VersionInfoGivesItsLabelAndPackedNumber()
        {
            Assert.Equal("0.9.4", AmplifyImpostors.VersionInfo.StaticToString());
            Assert.Equal("Version=9400", AmplifyImpostors.VersionInfo.FullLabel);
        }

        class Timer : MonoBehaviour
        {
            public int invokedAt = -1, waitedAt = -1;
            void Start() { Invoke("Due", 2f); StartCoroutine(Wait()); }
            void Due() { invokedAt = Time.frameCount; }
            IEnumerator Wait() { yield return new WaitForSeconds(2f); waitedAt = Time.frameCount; }
        }

        [Fact]
        public void InvokeAndWaitForSecondsRunOnTheFrameWhereTheirTimeHasPassed()
        {
            using (new GameRun())
            {
                Timer timer = null;
                Engine.Build(() => timer = new GameObject("Timer").AddComponent<Timer>());
                Engine.Run(120);
                Assert.Equal(-1, timer.invokedAt);
                Engine.Run(1);
                Assert.Equal(121, timer.invokedAt);
                Assert.Equal(121, timer.waitedAt);
            }
        }
    }
}
