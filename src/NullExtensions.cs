/// <summary>
/// Null test that also sees Unity's destroyed objects, for receivers typed as object or interface.
/// </summary>
public static class NullExtensions
{
    /// <summary>
    /// True for null, and for a UnityEngine.Object that has been destroyed.
    /// </summary>
    public static bool IsNullOrDestroyed(this object obj)
    {
        if (obj is UnityEngine.Object unityObject)
        {
            return unityObject == null;
        }
        return obj == null;
    }
}
