// Stand-in for DG.Tweening.Tween and Tweener (DOTween): timing, delay, loops, ease and callbacks of a
// tween; the subclasses say what is animated.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// An animation over time. Order per update: the delay runs out, then (once) the start values are
    /// taken and OnStart fires, then the value is set and OnUpdate fires, and at the end OnComplete fires
    /// (never on Kill).
    /// </summary>
    public abstract class Tween
    {
        /// <summary>Speed factor of this tween (a field, as in DOTween).</summary>
        public float timeScale = 1f;

        internal float duration;
        internal float delay;
        internal Ease ease;
        internal bool loopsForever;
        internal bool isRelative;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool active = true;
        private bool started;
        private bool nestedComplete;
        private float waited;
        private float elapsed;

        protected Tween(float duration, Ease ease)
        {
            this.duration = Math.Max(0f, duration);
            this.ease = ease;
            DOTween.Add(this);
        }

        /// <summary>True when the animated object was destroyed (the tween is then dropped).</summary>
        internal abstract bool TargetGone { get; }

        internal abstract void Startup();

        /// <summary>Sets the animated values for a time inside one loop (0..duration).</summary>
        internal abstract void Apply(float time);

        /// <summary>Puts the values back to the loop's start, before the next loop.</summary>
        internal virtual void Rewind() => Apply(0f);

        internal float Eased(float time) => duration <= 0f ? 1f : StandInEase.Evaluate(ease, Math.Min(1f, time / duration));

        /// <summary>One update of a tween that is not nested in a sequence.</summary>
        internal void Advance(float deltaTime)
        {
            if (waited < delay)
            {
                waited += deltaTime;
                if (waited < delay) return;
                deltaTime = waited - delay;
            }
            if (!Begin()) return;
            elapsed += deltaTime;
            while (loopsForever && duration > 0f && elapsed >= duration)
            {
                elapsed -= duration;
                Apply(duration);
                Rewind();
            }
            Apply(Math.Min(elapsed, duration));
            onUpdate?.Invoke();
            if (active && elapsed >= duration && !loopsForever)
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        /// <summary>Moves a tween nested in a sequence to a time measured from its place there (delay included).</summary>
        internal void Goto(float local)
        {
            if (local < delay || !Begin()) return;
            Apply(Math.Min(local - delay, duration));
            onUpdate?.Invoke();
            if (local - delay >= duration && !nestedComplete)
            {
                nestedComplete = true;
                onComplete?.Invoke();
            }
        }

        /// <summary>Lets a nested tween complete again in the sequence's next loop.</summary>
        internal void ResetNested() => nestedComplete = false;

        private bool Begin()
        {
            if (started) return true;
            started = true;
            Startup();
            onStart?.Invoke();
            return active;
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration, Ease.OutQuad)
        {
        }
    }
}
