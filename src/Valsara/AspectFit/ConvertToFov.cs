/*
 * Widens a perspective camera's vertical field of view so that a screen narrower than the target
 * aspect still shows the target's full width.
 */
using System;
using UnityEngine;

namespace Valsara.AspectFit
{
    /// <summary> <see cref="Camera.orthographic"/>がfalseの際のFOV計算 </summary>
    public sealed class ConvertToFov : IAspectFitCamera
    {
        private readonly float defaultAspect;
        private readonly float defaultFieldOfView;
        private readonly float farClipPlane;
        private float currentAspect;
        public float Value { get; private set; }

        public ConvertToFov(Vector2 targetAspect, float farClipPlane, float defaultFieldOfView)
        {
            // Orientation is read only here, so on a landscape screen the default 9:16 becomes
            // 16:9.
            if (Screen.width > Screen.height)
            {
                targetAspect = new Vector2(targetAspect.y, targetAspect.x);
            }

            defaultAspect = targetAspect.x / targetAspect.y;
            this.defaultFieldOfView = defaultFieldOfView;
            this.farClipPlane = farClipPlane;
            Value = defaultFieldOfView;
        }

        public float Get(float targetAspect)
        {
            // currentAspect starts at zero, so the first call with a nonzero aspect computes;
            // later calls recompute only when the aspect changes.
            if (Math.Abs(targetAspect - currentAspect) > 0f)
            {
                float result = ComvertToFov(targetAspect, farClipPlane, defaultFieldOfView, defaultAspect);
                if (result > 0f) {
                    Value = result;
                }
            }

            currentAspect = targetAspect;
            return Value;
        }

        public static float ComvertToFov(float aspect, float farClipPlane, float defaultFov, float aspectRate)
        {
            double height = 2.0 * farClipPlane * Mathf.Tan(defaultFov * 0.5f * Mathf.Deg2Rad);
            // The far plane cancels out, leaving fov =
            // 2·atan(tan(defaultFov/2)·aspectRate/aspect); for example, 60°, 0.5625 and 0.5 give
            // 2·atan(0.577·1.125) ≈ 66°.
            float fov = (2.0f * Mathf.Atan((float)height * aspectRate / aspect * 0.5f / farClipPlane)) * Mathf.Rad2Deg;

            return fov > defaultFov ? fov : defaultFov;
        }
    }
}
