/*
 * ScriptableObject asset that pairs a sprite resources path with a list of play entries, each
 * mapping an ItemID to its own resources path.
 */
using System.IO;
using UnityEngine;

public class CharaAnimeData : ScriptableObject
{
    public const string RESOURCES_ROOT = "Chara/SpriteData";
    [SerializeField] private string spritePathEditorOnly;
    public string SpriteResourcesPath;
    public CharaAnimeDataPlayInfo[] PlayInfos;

    /// <summary>
    /// Returns the path unchanged when it has no extension; otherwise the extension text is
    /// removed, so "a/b.png" becomes "a/b".
    /// </summary>
    private string GetPathWithoutExtension(string path)
    {
        var extension = Path.GetExtension(path);
        if (string.IsNullOrEmpty(extension))
        {
            return path;
        }
        else
        {
            return path.Replace(extension, string.Empty);
        }
    }
}

[System.Serializable]
public class CharaAnimeDataPlayInfo
{
    public int ItemID;
    public string ResourcesPath;
}
