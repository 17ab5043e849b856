// Stand-in for the engine enums the code uses: SystemLanguage, LogType,
// RuntimeInitializeLoadType, TextureFormat, FilterMode.
namespace UnityEngine
{
    /// <summary>Device languages the code tells apart.</summary>
    public enum SystemLanguage
    {
        Chinese,
        English,
        Japanese,
        Korean,
        ChineseSimplified,
        ChineseTraditional,
        Unknown,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>When a [RuntimeInitializeOnLoadMethod] runs.</summary>
    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad,
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }
}
