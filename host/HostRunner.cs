using System;
using System.IO;
using UnityEngine;

namespace Valsara.Host
{
    /// <summary>
    /// Starts a scene the way the engine would: clean state, project settings, server stand-ins,
    /// BeforeSceneLoad methods, the scene's objects, then its first frame.
    /// </summary>
    public static class HostRunner
    {
        // ---- Project settings (what Unity's player settings hold) ----
        public const string CompanyName = "ValsaraStudio";
        public const string ProductName = "Valsara";
        public const string Identifier = "com.valsara.game";
        public const string Version = "1.0.0";

        /// <summary>Application.persistentDataPath's default: ~/.config/unity3d/company/product.</summary>
        public static string DefaultDataDir => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", CompanyName, ProductName);

        /// <summary>Unloads everything, then builds <paramref name="scene"/> and runs its first frame.</summary>
        /// <exception cref="ArgumentException">No scene has that name.</exception>
        public static void Start(string scene, int width = 1080, int height = 1920, string dataDir = null)
        {
            var builder = SceneBuilder.Find(scene)
                ?? throw new ArgumentException($"unknown scene '{scene}' (scenes: {string.Join(", ", SceneBuilder.Names)})");
            dataDir ??= DefaultDataDir;
            Directory.CreateDirectory(dataDir);

            StandInLoop.UnloadAll();
            StandInLoop.SetScreen(width, height);
            StandInLoop.SetApplication(CompanyName, ProductName, Identifier, Version);
            StandInLoop.SetDataPath(dataDir);
            StartServers(dataDir);
            StandInLoop.RunBeforeSceneLoad(typeof(AppManager).Assembly);
            UnityEngine.SceneManagement.SceneManager.StandInSetActiveScene(scene);
            builder.Build();
            StandInLoop.Frame();
        }

        /// <summary>Registers the in-process servers the game talks to (UnloadAll removed the previous ones).</summary>
        private static void StartServers(string dataDir)
        {
            UnityEngine.Networking.SlackStandIn.Start();
            UnityEngine.Networking.SaveCloudStandIn.Start(dataDir);
        }
    }
}
