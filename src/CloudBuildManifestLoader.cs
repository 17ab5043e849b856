using UnityEngine;

/// <summary>
/// Reads the build manifest that Unity Cloud Build puts into Resources as
/// "UnityCloudBuildManifest.json". Local builds have none.
/// </summary>
public static class CloudBuildManifestLoader
{
    private const string MANIFEST_PATH = "UnityCloudBuildManifest.json";

    public static bool HasManifest()
    {
        return Resources.Load<TextAsset>(MANIFEST_PATH) != null;
    }

    /// <summary>
    /// Null when there is no manifest.
    /// </summary>
    public static Manifest GetManifest()
    {
        var text = Resources.Load<TextAsset>(MANIFEST_PATH);
        return text == null ? null : JsonUtility.FromJson<Manifest>(text.text);
    }

    [System.Serializable]
    public class Manifest
    {
        public string CloudBuildTargetName;
        public string BuildNumber;
        public string UnityVersion;
        public string ScmBranch;
    }
}
