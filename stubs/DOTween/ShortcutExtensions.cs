// Stand-in for DG.Tweening.ShortcutExtensions (DOTween): the Transform tween shortcuts the game calls.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates tweens on a Transform; they start on the next tween step.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new StandInVectorTweener(target, false, false, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new StandInVectorTweener(target, false, true, new Vector3(0f, endValue, 0f), duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new StandInVectorTweener(target, true, true, new Vector3(0f, endValue, 0f), duration);

        /// <summary>Moves from the current position through the waypoints (resolution only shapes gizmos in DOTween).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            new StandInPathTweener(target, path, duration, pathType);
    }
}
