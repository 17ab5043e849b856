using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a store review, rewarded with coins, in the given language (English when there is no
/// text for it). The same view confirms the coins once they are collected.
/// </summary>
public sealed class GameReviewDialog : Dialog
{
    /// <summary>
    /// Title, request ({0} is the coins), review button, later button, collected message ({0} is
    /// the coins) and OK button.
    /// </summary>
    private static readonly Dictionary<SystemLanguage, string[]> TEXTS = new Dictionary<SystemLanguage, string[]>
    {
        [SystemLanguage.Japanese] = new[] { "レビューのお願い", "ゲームを楽しんでいただけていますか？\nレビューで{0}コインをプレゼント！", "レビューする", "あとで", "{0}コインを獲得しました！", "OK" },
        [SystemLanguage.ChineseSimplified] = new[] { "请给我们评价", "喜欢这个游戏吗？\n评价即可获得{0}金币！", "去评价", "以后再说", "获得了{0}金币！", "确定" },
        [SystemLanguage.ChineseTraditional] = new[] { "請給我們評價", "喜歡這個遊戲嗎？\n評價即可獲得{0}金幣！", "去評價", "以後再說", "獲得了{0}金幣！", "確定" },
        [SystemLanguage.Korean] = new[] { "리뷰 부탁드려요", "게임이 즐거우신가요?\n리뷰를 남기면 {0}코인을 드려요!", "리뷰하기", "나중에", "{0}코인을 받았어요!", "확인" },
        [SystemLanguage.English] = new[] { "Rate us", "Enjoying the game?\nWrite a review and get {0} coins!", "Review", "Later", "You got {0} coins!", "OK" },
    };

    /// <summary>
    /// The collected confirmation speaks the language of the last review request.
    /// </summary>
    private static SystemLanguage lastLanguage = SystemLanguage.English;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Text titleText = default;
    [SerializeField]
    private Text messageText = default;
    [SerializeField]
    private Button reviewButton = default;
    [SerializeField]
    private Text reviewLabel = default;
    [SerializeField]
    private Button laterButton = default;
    [SerializeField]
    private Text laterLabel = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    #region Factories

    /// <summary>
    /// "Review" calls onReview; "Later" calls onClose when one was given.
    /// </summary>
    public static GameReviewDialog CreateAndShow(long coin, SystemLanguage lang, Action onReview, Action onClose)
    {
        lastLanguage = lang;
        var texts = GetTexts(lang);
        var dialog = Create<GameReviewDialog>();
        dialog.titleText.text = texts[0];
        dialog.messageText.text = string.Format(texts[1], GameDefine.ConvertToCoinString(coin));
        dialog.reviewLabel.text = texts[2];
        dialog.laterLabel.text = texts[3];
        dialog.reviewButton.onClick.AddListener(() => dialog.Close(onReview));
        dialog.laterButton.onClick.AddListener(() => dialog.Close(onClose));
        return dialog;
    }

    /// <summary>
    /// Confirms the collected coins; only the OK button (the later button relabelled) is shown.
    /// </summary>
    public static GameReviewDialog CollectedCreateAndShow(long coin)
    {
        var texts = GetTexts(lastLanguage);
        var dialog = Create<GameReviewDialog>();
        dialog.titleText.text = texts[0];
        dialog.messageText.text = string.Format(texts[4], GameDefine.ConvertToCoinString(coin));
        dialog.reviewButton.gameObject.SetActive(false);
        dialog.laterLabel.text = texts[5];
        dialog.laterButton.onClick.AddListener(() => dialog.Close(null));
        return dialog;
    }

    #endregion Factories

    /// <summary>
    /// Chinese without a script is written in simplified characters.
    /// </summary>
    private static string[] GetTexts(SystemLanguage lang)
    {
        if (lang == SystemLanguage.Chinese) lang = SystemLanguage.ChineseSimplified;
        return TEXTS.TryGetValue(lang, out var texts) ? texts : TEXTS[SystemLanguage.English];
    }
}
