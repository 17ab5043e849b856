// Stand-in for UnityEngine.Resources: assets from the Resources folder next to the assemblies (see StandInAssets).
using System.Linq;

namespace UnityEngine
{
    /// <summary>Loads assets by path without extension; a missing asset gives null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)StandInAssets.Load(path, typeof(T));

        /// <summary>Every asset of the type in the folder (never null).</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            StandInAssets.LoadAll(path, typeof(T)).Cast<T>().ToArray();

        /// <summary>Drops the asset from the cache; the next Load reads the file again.</summary>
        public static void UnloadAsset(Object assetToUnload) => StandInAssets.Unload(assetToUnload);
    }
}
