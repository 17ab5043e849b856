// Part of the DOTween stand-in (DG.Tweening): the tweener behind DOMove, DOMoveY and DOLocalMoveY,
// which moves a Transform's (local) position, whole or only its y.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Moves a transform's position from its value at start-up to an end value.</summary>
    internal sealed class StandInVectorTweener : Tweener
    {
        private readonly Transform target;
        private readonly bool local;
        private readonly bool onlyY;
        private Vector3 start, end;
        private bool captured;

        internal StandInVectorTweener(Transform target, bool local, bool onlyY, Vector3 end, float duration) : base(duration)
        {
            this.target = target;
            this.local = local;
            this.onlyY = onlyY;
            this.end = end;
        }

        internal override bool TargetGone => target == null;

        private Vector3 Value
        {
            get => local ? target.localPosition : target.position;
            set
            {
                if (local) target.localPosition = value;
                else target.position = value;
            }
        }

        internal override void Startup()
        {
            if (captured) return;
            captured = true;
            start = Value;
            if (isRelative) end += start;
        }

        /// <summary>Makes the end value the start: jumps there at once and tweens back to the current value.</summary>
        internal void MakeFrom()
        {
            Startup();
            (start, end) = (end, start);
            Apply(0f);
        }

        internal override void Apply(float time)
        {
            Vector3 value = start + (end - start) * Eased(time);
            Vector3 now = Value;
            Value = onlyY ? new Vector3(now.x, value.y, now.z) : value;
        }
    }
}
