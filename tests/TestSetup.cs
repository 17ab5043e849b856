using System;
using System.IO;
using Valsara.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valsara.Tests
{
    /// <summary>
    /// Base of scene tests: each test gets a fresh data directory inside a fresh parent folder (where the save-cloud
    /// stand-in keeps its uploads); both are removed afterwards.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        private readonly string RunDir = Path.Combine(Path.GetTempPath(), "valsara-tests-" + Guid.NewGuid().ToString("N"));

        protected string DataDir => Path.Combine(RunDir, "data");

        /// <summary>
        /// Builds <paramref name="scene"/> on a clean engine with this test's data directory. The random sequence is
        /// seeded so that every run of a test sees the same game.
        /// </summary>
        protected void Start(string scene, int width = 1080, int height = 1920)
        {
            UnityEngine.Random.InitState(1);
            HostRunner.Start(scene, width, height, DataDir);
        }

        public virtual void Dispose()
        {
            UnityEngine.StandInLoop.UnloadAll();
            if (Directory.Exists(RunDir)) Directory.Delete(RunDir, true);
        }
    }
}
