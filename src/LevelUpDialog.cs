using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces a level-up and its reward: coins, or a merge slot that was released.
/// </summary>
public sealed class LevelUpDialog : Dialog
{
    private const string SLOT_RELEASED_MESSAGE = "A new merge slot is open!";

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Text messageText = default;
    [SerializeField]
    private Button okButton = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    #region Factories

    public static LevelUpDialog CreateAndShow(long coin, Action onClose)
    {
        return Show("+" + GameDefine.ConvertToCoinString(coin), onClose);
    }

    /// <summary>
    /// Without a released slot only the level-up itself is announced.
    /// </summary>
    public static LevelUpDialog CreateAndShow(bool isReleased, Action onClose)
    {
        return Show(isReleased ? SLOT_RELEASED_MESSAGE : string.Empty, onClose);
    }

    #endregion Factories

    private static LevelUpDialog Show(string message, Action onClose)
    {
        var dialog = Create<LevelUpDialog>();
        dialog.messageText.text = message;
        dialog.okButton.onClick.AddListener(() => dialog.Close(onClose));
        return dialog;
    }
}
