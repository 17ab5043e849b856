// Stand-in for DG.Tweening.Sequence (DOTween): tweens played one after another as one tween.
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    /// <summary>
    /// Appended tweens play in order. A nested tween takes its start values when the sequence first
    /// reaches it, after the sequence's OnStart. SetRelative(true) makes every nested tween relative.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();

        internal Sequence() : base(0f, Ease.Linear)
        {
        }

        internal override bool TargetGone => items.Any(i => i.tween.TargetGone);

        internal void Add(Tween tween)
        {
            DOTween.Remove(tween);
            items.Add((tween, duration));
            duration += tween.delay + tween.duration;
        }

        internal void KillNested()
        {
            foreach (var item in items) item.tween.active = false;
        }

        internal override void Startup()
        {
            if (!isRelative) return;
            foreach (var item in items) item.tween.isRelative = true;
        }

        internal override void Apply(float time)
        {
            foreach (var item in items.ToArray())
            {
                if (active) item.tween.Goto(time - item.at);
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween.ResetNested();
                items[i].tween.Rewind();
            }
        }
    }
}
