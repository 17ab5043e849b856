// Stand-in for UnityEngine.RenderTexture: an off-screen target of a size, with pixels Graphics.Blit fills.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color32[width * height];
        }

        internal Color32[] Pixels { get; }

        /// <summary>The render target ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>A render texture of the size (transparent black).</summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height) { name = "TempBuffer" };

        /// <summary>Gives a temporary texture back; it must not be used afterwards.</summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (active == temp) active = null;
            DestroyImmediate(temp);
        }
    }
}
