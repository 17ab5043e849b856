// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot; 100 pixels per unit.
namespace UnityEngine
{
    /// <summary>2D image; bounds are in world units (pixels / 100) around the pivot.</summary>
    public sealed class Sprite : Object
    {
        private const float PixelsPerUnit = 100f;
        private Rect rect;
        private Vector2 pivot;

        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        /// <summary>Local bounds: size = rect / pixels per unit, centre offset from the pivot.</summary>
        public Bounds bounds => new Bounds((rect.size / 2f - pivot) / PixelsPerUnit, rect.size / PixelsPerUnit);

        /// <summary>A sprite of the texture's rectangle; pivot normalized (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite
            {
                name = texture.name,
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            };
    }
}
