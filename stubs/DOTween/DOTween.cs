// Stand-in for DG.Tweening.DOTween (the DOTween tween engine): creates Sequences and drives every
// running tween once per engine frame with the frame's delta time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Entry point of the tween engine; also the list of running tweens.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> Running = new List<Tween>();

        static DOTween()
        {
            StandInLoop.TweenStep += Step;
            StandInLoop.Unloading += Running.Clear;
        }

        /// <summary>Creates an empty Sequence, which starts playing on the next tween step.</summary>
        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween) => Running.Add(tween);

        internal static void Remove(Tween tween) => Running.Remove(tween);

        /// <summary>
        /// Advances every running tween by deltaTime × its timeScale. A tween whose target was destroyed
        /// is dropped silently; an exception in a callback is logged and kills that tween.
        /// </summary>
        private static void Step(float deltaTime)
        {
            foreach (Tween tween in Running.ToArray())
            {
                if (!tween.active) continue;
                if (tween.TargetGone)
                {
                    tween.active = false;
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime * tween.timeScale);
                }
                catch (Exception e)
                {
                    tween.active = false;
                    Debug.LogException(e);
                }
            }
            Running.RemoveAll(t => !t.active);
        }
    }
}
