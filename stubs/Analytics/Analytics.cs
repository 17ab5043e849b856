// Stand-in for UnityEngine.Analytics.Analytics and AnalyticsResult: nothing is sent; each call is logged
// as "[Analytics] <event> <args>".
namespace UnityEngine.Analytics
{
    /// <summary>Outcome of an analytics call (always Ok here).</summary>
    public enum AnalyticsResult
    {
        Ok,
    }

    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId) => Log("SetUserId", userId);

        internal static AnalyticsResult Log(string eventName, params object[] args)
        {
            Debug.Log(("[Analytics] " + eventName + " " + string.Join(" ", args)).TrimEnd());
            return AnalyticsResult.Ok;
        }
    }
}
