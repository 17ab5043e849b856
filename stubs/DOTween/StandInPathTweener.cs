// Part of the DOTween stand-in (DG.Tweening): the tweener behind DOPath, which moves a Transform from
// where it is through waypoints (straight segments or a Catmull-Rom curve), at even speed per segment length.
using System;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Moves a transform's position along a path that starts at its position at start-up.</summary>
    internal sealed class StandInPathTweener : Tweener
    {
        private readonly Transform target;
        private readonly Vector3[] waypoints;
        private readonly PathType pathType;
        private Vector3[] points;
        private float[] lengths;

        internal StandInPathTweener(Transform target, Vector3[] waypoints, float duration, PathType pathType) : base(duration)
        {
            this.target = target;
            this.waypoints = waypoints.ToArray();
            this.pathType = pathType;
        }

        internal override bool TargetGone => target == null;

        internal override void Startup()
        {
            if (points != null) return;
            Vector3 origin = target.position;
            points = new[] { origin }.Concat(waypoints.Select(w => isRelative ? origin + w : w)).ToArray();
            lengths = new float[points.Length - 1];
            for (int i = 0; i < lengths.Length; i++) lengths[i] = (points[i + 1] - points[i]).magnitude;
        }

        internal override void Apply(float time)
        {
            if (lengths.Length == 0) return;
            float distance = Eased(time) * lengths.Sum();
            int i = 0;
            while (i < lengths.Length - 1 && distance > lengths[i])
            {
                distance -= lengths[i];
                i++;
            }
            float u = lengths[i] > 0f ? Math.Max(0f, Math.Min(1f, distance / lengths[i])) : 1f;
            target.position = pathType == PathType.CatmullRom ? CatmullRom(i, u) : Vector3.Lerp(points[i], points[i + 1], u);
        }

        /// <summary>Point u (0..1) of the curve segment between points i and i+1, ends mirrored.</summary>
        private Vector3 CatmullRom(int i, float u)
        {
            Vector3 p1 = points[i], p2 = points[i + 1];
            Vector3 p0 = i > 0 ? points[i - 1] : p1 + p1 - p2;
            Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2 + p2 - p1;
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
