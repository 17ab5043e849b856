// Stand-in for UnityEngine.Texture and UnityEngine.Texture2D: sized pixel buffers (blank unless written).
// ImageConversion.EncodeToPNG (stubs/Misc) reads width, height and Pixels.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    /// <summary>A texture with pixels in memory (row 0 is the bottom row).</summary>
    public sealed class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; }

        /// <summary>Allocated (transparent black) on first use.</summary>
        internal Color32[] Pixels => pixels ?? (pixels = new Color32[width * height]);

        /// <summary>Uploads to the GPU in Unity; memory-only pixels need nothing.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Copies the source rectangle of the active render target: RenderTexture.active's pixels, or the
        /// screen, where nothing is drawn (opaque black).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            for (int x = 0; x < (int)source.width; x++)
            {
                int tx = destX + x, ty = destY + y, sx = (int)source.x + x, sy = (int)source.y + y;
                if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
                Pixels[ty * width + tx] = rt == null ? new Color32(0, 0, 0, 255)
                    : sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height ? rt.Pixels[sy * rt.width + sx] : default;
            }
        }

        /// <summary>A texture sized from a PNG file's header (IHDR width and height).</summary>
        internal static Texture2D FromPng(string name, byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
                throw new FormatException($"{name}.png is not a PNG file");
            int w = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            int h = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            return new Texture2D(w, h) { name = name };
        }
    }
}
