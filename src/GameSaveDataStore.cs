/*
 * Save store for GameSaveData built on SaveDataStore<GameSaveData>, with shortcut properties into
 * the user and ads data. It also owns two runtime helpers that are not part of the saved data: an
 * ItemDiscounter and a ProgressDataManager, both created lazily by InitializeProgressData.
 * OnLoaded clears ProgressData, so the next InitializeProgressData call builds a manager over the
 * newly loaded UserData, while the existing ItemDiscounter is reused.
 */
using Valsara.Save;
using UnityEngine;

public sealed class GameSaveDataStore : SaveDataStore<GameSaveData>
{
    // StorageがLocalの場合ファイルパスとして使われる
    public override string DataPath => "";

    // StorageがPlayerPrefsの場合Keyとして使われます
    public override string DataKey => "HcGSDS";

    public override string ServerUrl => SaveManager.SERVER_URI;

    // サーバーAPIキー。
    public override string ServerApiKey => SaveManager.SERVER_API_KEY;

    public UserDataModel UserData => Data.UserData;

    public AdsDataModel AdsData => Data.UserData.AdsData;

    public ProgressDataManager ProgressData { get; private set; }

    public ItemDiscounter ItemDiscounter { get; private set; }

    public bool IsReviewed
    {
        get => Data.IsReviewed;
        set => Data.IsReviewed = value;
    }

    protected override void OnInitialized()
    {
    }

    protected override void OnLoaded()
    {
        ProgressData = null;
    }

    protected override void OnSaveBefore()
    {

    }

    protected override void OnDispose()
    {

    }

    protected override void OnApplicationPause(bool paused)
    {

    }

    public void InitializeProgressData()
    {
        if (ItemDiscounter == null)
        {
            ItemDiscounter = ItemDiscounter.Create();
        }
        if (ProgressData == null)
        {
            // ItemDiscounter is created first because the manager's constructor stores it and
            // BuyItem prices through it.
            ProgressData = new ProgressDataManager(UserData, ItemDiscounter);
        }
    }
}
