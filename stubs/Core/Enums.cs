// Stand-in for the engine enums the code uses: SystemLanguage, LogType,
// RuntimeInitializeLoadType, TextureFormat, FilterMode.
namespace UnityEngine
{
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

    public enum RuntimeInitializeLoadType
    {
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
    }
}
