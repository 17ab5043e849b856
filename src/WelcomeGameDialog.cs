using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Welcomes the player back with the coins earned while the app was closed. Closing hands the
/// granted coins to the caller.
/// </summary>
public sealed class WelcomeGameDialog : Dialog
{
    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Text coinText = default;
    [SerializeField]
    private Button okButton = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    public static WelcomeGameDialog CreateAndShow(long coin, Action<long> onClose)
    {
        var dialog = Create<WelcomeGameDialog>();
        dialog.coinText.text = GameDefine.ConvertToCoinString(coin);
        dialog.okButton.onClick.AddListener(() => dialog.Close(() => onClose?.Invoke(coin)));
        return dialog;
    }
}
