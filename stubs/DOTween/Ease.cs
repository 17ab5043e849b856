// Stand-in for DG.Tweening.Ease, PathType and PathMode (DOTween), with the easing curves used.
using System;

namespace DG.Tweening
{
    /// <summary>Easing curves (OutQuad is the tweeners' default).</summary>
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        OutBounce,
    }

    /// <summary>How DOPath joins its waypoints.</summary>
    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    /// <summary>How DOPath orients the target (the stand-in never rotates it).</summary>
    public enum PathMode
    {
        Full3D,
    }

    /// <summary>The easing formulas: progress 0..1 in, eased progress out.</summary>
    internal static class StandInEase
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.OutBounce: return Bounce(t);
                default: return -t * (t - 2f);
            }
        }

        private static float Bounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1f / d) return k * t * t;
            if (t < 2f / d) return k * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return k * (t -= 2.25f / d) * t + 0.9375f;
            return k * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
