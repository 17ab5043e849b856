// Stand-in for UnityEngine.Analytics.AnalyticsEvent, ShareType and SocialNetwork: standard events,
// each logged as "[Analytics] <event> <args>".
namespace UnityEngine.Analytics
{
    public enum ShareType
    {
        Invite,
    }

    public enum SocialNetwork
    {
        None,
    }

    /// <summary>The standard events the game sends.</summary>
    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelUp(int newLevelIndex) => Analytics.Log("LevelUp", newLevelIndex);

        public static AnalyticsResult AchievementUnlocked(string achievementId) => Analytics.Log("AchievementUnlocked", achievementId);

        public static AnalyticsResult TutorialStart(string tutorialId = null) => Analytics.Log("TutorialStart", tutorialId);

        public static AnalyticsResult TutorialComplete(string tutorialId = null) => Analytics.Log("TutorialComplete", tutorialId);

        public static AnalyticsResult SocialShare(ShareType shareType, SocialNetwork socialNetwork) =>
            Analytics.Log("SocialShare", shareType, socialNetwork);
    }
}
