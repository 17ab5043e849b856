// Stand-in for DG.Tweening.TweenExtensions (DOTween): control calls on a running tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>False once the tween was killed or has completed.</summary>
        public static bool IsActive(this Tween t) => t != null && t.active;

        /// <summary>Stops the tween where it is, without OnComplete; a sequence kills its nested tweens.</summary>
        public static void Kill(this Tween t)
        {
            t.active = false;
            (t as Sequence)?.KillNested();
        }
    }
}
