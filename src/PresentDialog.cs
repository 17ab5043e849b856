using System;
using com.norriria.gameworks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a bought item, or the next item for watching a rewarded video.
/// </summary>
public sealed class PresentDialog : Dialog
{
    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private Image itemImage = default;
    [SerializeField]
    private Text itemIdText = default;
    [SerializeField]
    private Image upgradeItemImage = default;
    [SerializeField]
    private Text upgradeItemIdText = default;
    [SerializeField]
    private Button receiveButton = default;
    [SerializeField]
    private Button videoButton = default;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    /// <summary>
    /// Receiving closes with itemId. A watched video calls onUpgrade (which may be null), then
    /// closes with upgradeItemId.
    /// </summary>
    public static PresentDialog CreateAndShow(int itemId, int upgradeItemId, Action<int> onUpgrade, Action<int> onClose)
    {
        var dialog = Create<PresentDialog>();
        dialog.itemImage.sprite = ItemsProvider.LoadItemSprite(itemId);
        dialog.itemIdText.text = "No." + itemId;
        dialog.upgradeItemImage.sprite = ItemsProvider.LoadItemSprite(upgradeItemId);
        dialog.upgradeItemIdText.text = "No." + upgradeItemId;
        dialog.receiveButton.onClick.AddListener(() => dialog.Close(() => onClose?.Invoke(itemId)));
        dialog.videoButton.onClick.AddListener(() => SingletonMono<GameAdManager>.Instance.ShowVideo(() => dialog.Close(() =>
        {
            onUpgrade?.Invoke(upgradeItemId);
            onClose?.Invoke(upgradeItemId);
        }), null));
        return dialog;
    }
}
