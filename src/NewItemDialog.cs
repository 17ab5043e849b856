using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an item that was discovered for the first time: its sprite and its id.
/// </summary>
public sealed class NewItemDialog : Dialog
{
    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Image itemImage = default;
    [SerializeField]
    private Text itemIdText = default;
    [SerializeField]
    private Button okButton = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    public static NewItemDialog CreateAndShow(int itemId, Action onClose)
    {
        var dialog = Create<NewItemDialog>();
        dialog.itemImage.sprite = ItemsProvider.LoadItemSprite(itemId);
        dialog.itemIdText.text = "No." + itemId;
        dialog.okButton.onClick.AddListener(() => dialog.Close(onClose));
        return dialog;
    }
}
