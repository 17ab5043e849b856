using System;

namespace Valsara.Save
{
    /// <summary>
    /// Per-device data, kept in a local file and never sent to the cloud (it has no ServerUrl).
    /// SaveStorageAndCloud registers it before any other store.
    /// </summary>
    public sealed class AppSaveDataStore : SaveDataStore<AppSaveData>
    {
        public override string DataPath => "AppSaveData.es3";

        public override string DataKey => "AppSaveData";

        public override string ServerUrl => "";

        public override string ServerApiKey => "";

        public string UserID => Data.UserID;

        public int OpenAppCount => Data.OpenAppCount;

        /// <summary>
        /// ダウンロードコード. Kept in the saved app data.
        /// </summary>
        public override string DownloadCode
        {
            get => Data.DownloadCode;
            protected set => Data.DownloadCode = value;
        }

        /// <summary>
        /// Time from the last save (pause or quit) of the previous run to this start; zero on the
        /// first start.
        /// </summary>
        public TimeSpan ReOpenAppTimeElapsed { get; private set; }

        /// <summary>
        /// Called once per start, after the load: the UserID is made on the first start only.
        /// </summary>
        internal void OpenApp()
        {
            if (string.IsNullOrEmpty(Data.UserID))
            {
                Data.UserID = Guid.NewGuid().ToString("N");
            }
            Data.OpenAppCount++;
            ReOpenAppTimeElapsed = Data.CloseAppDate == default ? TimeSpan.Zero : DateTime.UtcNow - Data.CloseAppDate;
            Save();
        }

        /// <summary>
        /// Every save stamps the close date, since the app is saved when it pauses or quits.
        /// </summary>
        protected override void OnSaveBefore()
        {
            Data.CloseAppDate = DateTime.UtcNow;
        }
    }
}
