// Stand-in for UnityEngine.SceneManagement.Scene and SceneManager: only the active scene's name, which the
// host sets when it builds a scene (there is no scene loading here).
namespace UnityEngine.SceneManagement
{
    /// <summary>A scene, known by name.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scene queries.</summary>
    public static class SceneManager
    {
        private static string activeName = "";

        public static Scene GetActiveScene() => new Scene { name = activeName };

        /// <summary>Host-facing: names the scene the host has built.</summary>
        public static void StandInSetActiveScene(string name) => activeName = name ?? "";
    }
}
