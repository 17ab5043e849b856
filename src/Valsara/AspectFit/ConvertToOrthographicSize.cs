/*
 * Grows an orthographic camera's half-height when the screen is narrower than the target aspect
 * and leaves it unchanged otherwise, so the target width stays visible.
 */
using System;
using UnityEngine;

namespace Valsara.AspectFit
{
    /// <summary> <see cref="Camera.orthographic"/>がtrueの際のサイズ計算 </summary>
    public sealed class ConvertToOrthographicSize : IAspectFitCamera
    {
        private readonly float defaultAspect;
        private readonly float startingCameraSize;
        private float currentAspect;
        public float Value { get; private set; }

        public ConvertToOrthographicSize(Vector2 targetAspect, float startingCameraSize)
        {
            if (Screen.width > Screen.height)
            {
                targetAspect = new Vector2(targetAspect.y, targetAspect.x);
            }

            defaultAspect = targetAspect.x / targetAspect.y;
            this.startingCameraSize = startingCameraSize;
            Value = startingCameraSize;
        }

        public float Get(float targetAspect)
        {
            // currentAspect starts at zero, so the first nonzero aspect computes.
            if (Math.Abs(targetAspect - currentAspect) > 0f)
            {
                // For example, with a target of 0.5625 and a screen of 0.5, ratio is 1.125 and
                // size 5 becomes 5.625; a screen of 0.75 gives ratio 0.75, so size stays 5.
                float ratio = defaultAspect / targetAspect;
                Value = ratio > 1f ? startingCameraSize * ratio : startingCameraSize;
            }

            currentAspect = targetAspect;
            return Value;
        }
    }
}
