/*
 * Debug screen with one button per dialog type. Each click opens that dialog with fixed arguments
 * and logs from its callbacks. Awake initializes progress data before any Start runs, so it is set
 * up before a button can open a dialog. The review button also cycles through a list of languages.
 */
using static SaveManager;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesLoadDialogTest : MonoBehaviour
{
    [SerializeField]
    private Button NewItemDialogBtn = default;
    [SerializeField]
    private Button WelcomeGameDialogBtn = default;
    [SerializeField]
    private Button LevelUpDialogBtnCoin = default;
    [SerializeField]
    private Button LevelUpDialogBtnSlot = default;
    [SerializeField]
    private Button PresentDialogBtn = default;
    [SerializeField]
    private Button AllItemCompleteDialogBtn = default;
    [SerializeField]
    private Button ReviewDialogBtn = default;

    /// <summary>
    /// Languages passed to the review dialog, one per click, in this order.
    /// </summary>
    private SystemLanguage[] targetLangs = new[]
    {
        SystemLanguage.Japanese,
        SystemLanguage.ChineseSimplified,
        SystemLanguage.ChineseTraditional,
        SystemLanguage.Chinese,
        SystemLanguage.Korean,
        SystemLanguage.English,
    };
    private int langIdx;

    /// <summary>
    /// Starts at 0 and is incremented before use, so the first click shows item 1, the next item 2,
    /// and so on without limit.
    /// </summary>
    private int itemID;

    private void Awake()
    {
        GameData.InitializeProgressData();
    }

    void Start()
    {
        NewItemDialogBtn.onClick.AddListener(() =>
        {
            itemID++;
            NewItemDialog.CreateAndShow(
                itemID,
                () =>
                {
                    Debug.Log("NewItemDialog Closed");
                });
        });
        WelcomeGameDialogBtn.onClick.AddListener(() =>
        {
            WelcomeGameDialog.CreateAndShow(
                1000000,
                (coin) =>
                {
                    Debug.Log("NewItemDialog Closed");
                    Debug.Log("GetCoin: " + coin);
                });
        });
        LevelUpDialogBtnCoin.onClick.AddListener(() =>
        {
            LevelUpDialog.CreateAndShow(
                1000000,
                () =>
                {
                    Debug.Log("LevelUpDialogCoin Closed");
                });
        });
        // Same dialog as the coin button, but through the overload taking a bool instead of an
        // amount.
        LevelUpDialogBtnSlot.onClick.AddListener(() =>
        {
            LevelUpDialog.CreateAndShow(
                true,
                () =>
                {
                    Debug.Log("LevelUpDialogSlot Closed");
                });
        });

        PresentDialogBtn.onClick.AddListener(() =>
        {
            // The first callback receives an upgraded item ID and the second the resulting item ID
            // when the dialog closes.
            PresentDialog.CreateAndShow(
                1,
                2,
                (upgradeItemId) =>
                {
                    Debug.Log($"PresentDialog Upgraded ItemID: {upgradeItemId}");
                },
                (resultItemID) =>
                {
                    Debug.Log($"PresentDialog Closed ItemID:{resultItemID}");
                });
        });
        AllItemCompleteDialogBtn.onClick.AddListener(() =>
        {
            AllItemCompleteDialog.CreateAndShow(
                () =>
                {
                    Debug.Log("AllItemCompleteDialog Closed");
                });
        });

        ReviewDialogBtn.onClick.AddListener(() =>
        {
            // The callback logs the store URL and then opens the collected variant with 100. The
            // last argument is passed as null.
            GameReviewDialog.CreateAndShow(100, targetLangs[langIdx], () =>
            {
                Debug.Log("レビューの開始 : " + AppManager.Settings.App.StoreURL);
                Debug.Log("コインを与える");
                GameReviewDialog.CollectedCreateAndShow(100);
            }, null);
            // The index advances after the dialog opens, so the first click uses Japanese. After
            // index 5 it wraps to 0, so the seventh click is Japanese again.
            langIdx = langIdx >= targetLangs.Length - 1 ? 0 : langIdx + 1;
        });
    }
}
