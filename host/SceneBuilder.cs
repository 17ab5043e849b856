using System;
using System.Collections.Generic;
using System.Linq;

namespace Valsara.Host
{
    /// <summary>
    /// One scene the host can build, written in C# with <see cref="SceneKit"/> in place of an engine scene file.
    /// Every non-abstract subclass in the host assembly is a scene, found by its <see cref="Name"/>.
    /// </summary>
    public abstract class SceneBuilder
    {
        private static List<SceneBuilder> all;

        /// <summary>Scene name on the command line.</summary>
        public abstract string Name { get; }

        /// <summary>Creates the scene's objects and activates them in the wanted Awake order.</summary>
        public abstract void Build();

        /// <summary>Every scene, ordered by name.</summary>
        private static List<SceneBuilder> All => all ??= typeof(SceneBuilder).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(SceneBuilder).IsAssignableFrom(t))
            .Select(t => (SceneBuilder)Activator.CreateInstance(t))
            .OrderBy(s => s.Name, StringComparer.Ordinal)
            .ToList();

        /// <summary>The scene of that name, or null.</summary>
        public static SceneBuilder Find(string name) => All.FirstOrDefault(s => s.Name == name);

        /// <summary>Names of every scene.</summary>
        public static IEnumerable<string> Names => All.Select(s => s.Name);
    }
}
