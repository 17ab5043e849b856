/*
 * Checks that the aspect-fit cameras keep the 9:16 design in view, first by starting the aspect
 * scene at given screen sizes and reading its cameras, then by calling ConvertToOrthographicSize
 * and ConvertToFov directly with chosen aspects.
 */
using UnityEngine;
using Valsara.AspectFit;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    public class AspectTests : SceneTest
    {
        private static Camera Cam(string path) => StandInLoop.Find(path).GetComponent<Camera>();

        /// <summary>
        /// Half the visible height at unit distance; times an aspect it gives the half width.
        /// </summary>
        private static float HalfTan(float fov) => Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);

        #region Through the aspect scene

        /// <summary>
        /// 1080x1920 is exactly 9:16, so the size stays 5; 900x2000 is narrower (0.45), so it grows
        /// to 5 × 0.5625 / 0.45 = 6.25.
        /// </summary>
        [Theory]
        [InlineData(1080, 1920, 5f)]
        [InlineData(900, 2000, 6.25f)]
        public void OrthographicCameraFitsTheScreen(int width, int height, float size)
        {
            Start("aspect", width, height);
            Assert.Equal(size, Cam("Ortho Camera").orthographicSize, 3);
            // The invariant culture looks for "6.25" with a point, whatever the machine's locale.
            Assert.Contains(size.ToString(System.Globalization.CultureInfo.InvariantCulture), Commands.Show("Ortho Camera"));
        }

        [Fact]
        public void PerspectiveCameraWidensSoTheDesignWidthFits()
        {
            Start("aspect", 900, 2000);
            var cam = Cam("Perspective Camera");
            // The half width seen at unit distance equals the design's (9:16 at fov 60).
            Assert.Equal(HalfTan(60f) * 9f / 16f, HalfTan(cam.fieldOfView) * cam.aspect, 4);

            // 1200x1600 (0.75) is wider than 9:16, so the design width already fits and the field
            // of view stays 60.
            Start("aspect", 1200, 1600);
            Assert.Equal(60f, Cam("Perspective Camera").fieldOfView, 3);
        }

        #endregion

        #region Rules of the converters

        [Fact]
        public void LandscapeScreenSwapsTheDesignAspect()
        {
            StandInLoop.SetScreen(1600, 1000);
            // The expected size uses the design aspect swapped to landscape: 5 × (16/9) / 1.6 ≈
            // 5.56.
            Assert.Equal(5f * (16f / 9f) / 1.6f, new ConvertToOrthographicSize(AspectFitCamera.DEFAULT_ASPECT, 5f).Get(1.6f), 3);
            float fov = new ConvertToFov(AspectFitCamera.DEFAULT_ASPECT, 1000f, 60f).Get(1.6f);
            Assert.Equal(HalfTan(60f) * 16f / 9f, HalfTan(fov) * 1.6f, 4);
        }

        [Fact]
        public void UnchangedAspectIsNotRecomputed()
        {
            // The remembered aspect starts at 0, so Get(0) returns the start value instead of dividing by zero.
            Assert.Equal(5f, new ConvertToOrthographicSize(AspectFitCamera.DEFAULT_ASPECT, 5f).Get(0f));
            Assert.Equal(60f, new ConvertToFov(AspectFitCamera.DEFAULT_ASPECT, 1000f, 60f).Get(0f));
        }

        [Fact]
        public void NonPositiveFovKeepsThePreviousValue()
        {
            var convert = new ConvertToFov(AspectFitCamera.DEFAULT_ASPECT, 1000f, -10f);
            // A start of -10 still gives a positive first value, which a later aspect of 0.5
            // leaves as it is.
            float first = convert.Get(-1f);
            Assert.True(first > 0f);
            Assert.Equal(first, convert.Get(0.5f));
        }

        #endregion
    }
}
