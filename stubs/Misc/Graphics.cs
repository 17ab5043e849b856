// Stand-in for UnityEngine.Graphics: Blit copies a texture into a render texture, scaled with point sampling.
namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>Copies source over the whole of dest (nearest pixel).</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            Color32[] from = source is Texture2D t2 ? t2.Pixels : (source as RenderTexture)?.Pixels;
            if (from == null || dest == null || source.width == 0 || source.height == 0) return;
            for (int y = 0; y < dest.height; y++)
            for (int x = 0; x < dest.width; x++)
                dest.Pixels[y * dest.width + x] = from[y * source.height / dest.height * source.width + x * source.width / dest.width];
        }
    }
}
