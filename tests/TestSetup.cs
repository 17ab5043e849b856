using System;
using System.IO;
using Valsara.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valsara.Tests
{
    /// <summary>
    /// Base of scene tests: each test gets a fresh data directory, removed afterwards. All of a run's data
    /// directories share one parent folder, where the save-cloud stand-in keeps its uploads.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected static readonly string RunDir = Path.Combine(Path.GetTempPath(), "valsara-tests-" + Guid.NewGuid().ToString("N"));

        protected readonly string DataDir = Path.Combine(RunDir, Guid.NewGuid().ToString("N"));

        /// <summary>Builds <paramref name="scene"/> on a clean engine with this test's data directory.</summary>
        protected void Start(string scene, int width = 1080, int height = 1920) =>
            HostRunner.Start(scene, width, height, DataDir);

        public virtual void Dispose()
        {
            UnityEngine.StandInLoop.UnloadAll();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
