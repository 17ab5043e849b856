// Stand-in for UnityEngine.Collider2D and UnityEngine.BoxCollider2D: world boxes and point tests (no physics).
namespace UnityEngine
{
    /// <summary>2D collider: a world-space box.</summary>
    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }

        /// <summary>True when enabled, active, and the point (x, y) lies inside the box.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    /// <summary>Box collider of a size in local units, centred on the transform.</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }
    }
}
