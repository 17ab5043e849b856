// Stand-in for UnityEngine.ScriptableObject: data assets (loaded from *.asset files by StandInAssets).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
