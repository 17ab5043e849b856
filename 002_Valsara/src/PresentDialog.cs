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

    private int upgradeItemId;
    private Action<int> onUpgrade;
    private Action<int> onClose;

    /// <summary>
    /// Receiving closes with itemId. A watched video calls onUpgrade (which may be null), then
    /// closes with upgradeItemId.
    /// </summary>
    public static PresentDialog CreateAndShow(int itemId, int upgradeItemId, Action<int> onUpgrade, Action<int> onClose)
    {
        var dialog = Create<PresentDialog>();
        dialog.upgradeItemId = upgradeItemId;
        dialog.onUpgrade = onUpgrade;
        dialog.onClose = onClose;
        dialog.itemImage.sprite = ItemsProvider.LoadItemSprite(itemId);
        dialog.itemIdText.text = "No." + itemId;
        dialog.upgradeItemImage.sprite = ItemsProvider.LoadItemSprite(upgradeItemId);
        dialog.upgradeItemIdText.text = "No." + upgradeItemId;
        dialog.receiveButton.onClick.AddListener(() => dialog.Close(() => onClose?.Invoke(itemId)));
        dialog.videoButton.onClick.AddListener(dialog.ClickVideoButton);
        return dialog;
    }

    #region Methods

    /// <summary>
    /// The video button stays off while the video runs. A video closed without the reward turns
    /// it back on, and the item can still be received.
    /// </summary>
    private void ClickVideoButton()
    {
        videoButton.interactable = false;
        SingletonMono<GameAdManager>.Instance.ShowVideo(OnRewarded, () =>
        {
            if (!IsClosed) videoButton.interactable = true;
        });
    }

    private void OnRewarded()
    {
        Close(() =>
        {
            onUpgrade?.Invoke(upgradeItemId);
            onClose?.Invoke(upgradeItemId);
        });
    }

    #endregion Methods
}
