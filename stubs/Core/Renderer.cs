// Stand-in for UnityEngine.Renderer and UnityEngine.SpriteRenderer: nothing is drawn; bounds follow
// the sprite, position and scale, and StandInDescribe tells the host what would be shown.
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        public abstract Bounds bounds { get; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>sprite.bounds scaled by the world scale and moved to the world position (mirrored by flipX).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 c = Vector3.Scale(local.center, scale);
                if (flipX) c.x = -c.x;
                Vector3 size = Vector3.Scale(local.size, scale);
                size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
                return new Bounds(transform.position + c, size);
            }
        }

        public override string StandInDescribe()
        {
            if (sprite == null) return null;
            string extra = (flipX ? " flipX" : "") + (color != Color.white ? " color " + color : "");
            return "sprite " + sprite.name + extra;
        }
    }
}
