// The loading screen's widgets and the impostor helpers of the first build.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TheLoadingScreensBarFillsAtItsSpeedThenStartsAgainFromEmpty()
        {
            using (GameRun run = new GameRun())
            {
                // The Intro scene holds the loading screen.
                run.Start("Intro").Until(61);
                Image bar = GameObject.Find("LoadingScreen/LoadingBar").GetComponent<Image>();
                // About half full after 60 frames means a full bar takes about 2 s.
                Assert.InRange(bar.fillAmount, 0.49f, 0.51f);
                run.Until(121);
                // The bar is full at frame 121.
                Assert.Equal(1f, bar.fillAmount);
                run.Until(122);
                // One frame later it is empty: the frame after reaching 1 resets the bar instead
                // of advancing it.
                Assert.Equal(0f, bar.fillAmount);
            }
        }

        [Fact]
        public void TheLoadingScreensSpinnerTurnsInStepsOfSeventyTwoDegrees()
        {
            using (GameRun run = new GameRun())
            {
                run.Start("Intro").Until(37);
                Transform spinner = GameObject.Find("LoadingScreen/Spinner").transform;
                // Three 72-degree steps, turned the negative way, make -216, which reads back as
                // 144.
                Assert.Equal(360f - 216f, spinner.eulerAngles.z, 2);
                run.Until(49);
                // A fourth step comes by frame 49, so steps fall about 12 frames apart.
                Assert.Equal(360f - 288f, spinner.eulerAngles.z, 2);
            }
        }

        [Fact]
        public void TriangulatorSplitsAConcavePolygonAndFlipsYWhenAsked()
        {
            // The point (2,1) makes this outline concave.
            Vector2[] arrow = { new Vector2(0, 0), new Vector2(2, 1), new Vector2(4, 0), new Vector2(2, 3) };
            int[] triangles = new AmplifyImpostors.Triangulator(arrow, false).Triangulate();
            // Two triangles result, and both use the diagonal from point 1 to point 3.
            Assert.Equal(new[] { 3, 2, 1, 1, 0, 3 }, triangles);
            float area = 0f;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                Vector2 a = arrow[triangles[i]], b = arrow[triangles[i + 1]], c = arrow[triangles[i + 2]];
                // Half the absolute cross product of two edges is a triangle's area. The sum must
                // equal the outline's shoelace area of 4.
                area += Mathf.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) * 0.5f;
            }
            Assert.Equal(4f, area, 3);
            // With the flag set, the fourth point is stored with y = -2 instead of 3.
            Assert.Equal(-2f, new AmplifyImpostors.Triangulator(arrow, true).Points[3].y);
        }

        [Fact]
        public void VersionInfoGivesItsLabelAndPackedNumber()
        {
            // Both members are static and need no instance.
            Assert.Equal("0.9.4", AmplifyImpostors.VersionInfo.StaticToString());
            Assert.Equal("Version=9400", AmplifyImpostors.VersionInfo.FullLabel);
        }
    }
}
