// Stand-in for UnityEngine.Gizmos: editor-only drawing; the player never draws gizmos, so calls do nothing.
namespace UnityEngine
{
    /// <summary>Editor drawing (never visible in a player).</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
