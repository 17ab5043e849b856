// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween): the chainable settings the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Adds the tween at the end of the sequence; the sequence now owns it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        /// <summary>Waits this many (scaled) seconds before OnStart and the first move.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 restarts the tween forever (the only count the game passes); others play it once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loopsForever = loops < 0;
            return t;
        }

        /// <summary>End values count from the start values; on a Sequence, for every nested tween.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>Jumps to the given end value at once and tweens back to the current value (DOMove tweens).</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            ((StandInVectorTweener)(Tweener)t).MakeFrom();
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
