// Stand-in for UnityEngine.Screen: the screen size the host sets (default 1080x1920).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        internal static void Set(int w, int h)
        {
            width = w;
            height = h;
        }

        internal static void Reset() => Set(1080, 1920);
    }
}
