/*
 * Static wrappers over Unity Analytics standard events, so that game code reports tutorial,
 * level-up, item and share events through one place. Initialize acts only on its first call. A
 * later call is ignored even when it passes a different user ID, and a null or empty ID leaves the
 * analytics user ID unset.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Valsara独自のAnalyticsを送信しやすくするためのクラス
/// AnalyticsはUnity標準のものを使うが、そのままの仕様だと無駄が多いので、GarriRixnalyticsを作成
/// 明示したいパラメーターだけ送るようにする
/// 何度も送られるとデータ計測的にまずいイベントには専用の変数を管理して1回のみ送られるようにしている
/// ここを改修すれば基本的な計測は済むようにすることで、アナリティクスの実装の手間を減らしている
/// Analyticsを使用する場合、毎回ユーザーIDはありますか？とか仕様を聞く必要があったり色々と入り組んで時間を取るのであらかた実装しておくように
/// </summary>
public sealed class GarriRixnalytics
{
    private const bool SHOW_LOG = true;
    private static bool isInitialized = false;

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    public static void Initialize(string userID = null)
    {
        if (!isInitialized)
        {
            isInitialized = true;

            if (!string.IsNullOrEmpty(userID))
            {
                Analytics.SetUserId(userID);
            }
        }
    }

    public static void TutorialStart()
    {
        AnalyticsEvent.TutorialStart();
    }
    public static void TutorialComplete()
    {
        AnalyticsEvent.TutorialComplete();
    }

    public static void LevelUp(int level)
    {
        AnalyticsEvent.LevelUp(level);
    }
    public static void GotNewItem(int itemID)
    {
        // 特に共通IDを作る必要がないので上から当てていく
        AnalyticsEvent.AchievementUnlocked("Item_" + itemID);
    }

    public static void ShareGame()
    {
        // ソーシャルログインはしないので、SocialNetworkはNoneにする
        AnalyticsEvent.SocialShare(ShareType.Invite, SocialNetwork.None);
    }


    /// <summary>
    /// Because of Conditional, calls to Log are removed from builds in which DEBUG is not defined.
    /// </summary>
    [Conditional("DEBUG")]
    private static void Log(string stg)
    {
        UnityEngine.Debug.Log("[GarriRixnalytics] : " + stg);
    }
}
