using UnityEngine;

namespace Valsara
{
    public static class SpriteExtensions
    {
        /// <summary>
        /// Offset of the sprite's visual centre (its bounds centre) from its pivot, in world units.
        /// </summary>
        public static Vector2 GetOffset(this Sprite sprite)
        {
            return sprite.bounds.center;
        }
    }
}
