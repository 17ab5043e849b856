using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Congratulates the player once every item has been discovered.
/// </summary>
public sealed class AllItemCompleteDialog : Dialog
{
    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Button okButton = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    public static AllItemCompleteDialog CreateAndShow(Action onClose)
    {
        var dialog = Create<AllItemCompleteDialog>();
        dialog.okButton.onClick.AddListener(() => dialog.Close(onClose));
        return dialog;
    }
}
