// Part of the DOTween stand-in (DG.Tweening): the tweener behind DOMove, DOMoveY and DOLocalMoveY,
// which moves a Transform's (local) position, whole or on one axis.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Moves a transform's position from its value at start-up to an end value.</summary>
    internal sealed class StandInVectorTweener : Tweener
    {
        private readonly Transform target;
        private readonly bool local;
        private readonly int axis;
        private Vector3 start, end;
        private bool captured;

        /// <param name="axis">0, 1 or 2 to move only x, y or z; -1 for the whole vector.</param>
        internal StandInVectorTweener(Transform target, bool local, int axis, Vector3 end, float duration) : base(duration)
        {
            this.target = target;
            this.local = local;
            this.axis = axis;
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
            if (isRelative) end = axis < 0 ? start + end : With(end, Get(start) + Get(end));
        }

        internal override void MakeFrom()
        {
            Startup();
            Vector3 from = end;
            end = start;
            start = from;
            Apply(0f);
        }

        internal override void Apply(float time)
        {
            float e = Eased(time);
            Vector3 value = start + (end - start) * e;
            Value = axis < 0 ? value : With(Value, Get(value));
        }

        private float Get(Vector3 v) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        private Vector3 With(Vector3 v, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else v.z = value;
            return v;
        }
    }
}
