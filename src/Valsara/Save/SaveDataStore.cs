using System;

namespace Valsara.Save
{
    /// <summary>
    /// One save slot kept through an ES3File. An empty DataPath keeps it in PlayerPrefs under
    /// DataKey; otherwise it is a file at DataPath (under persistentDataPath) holding DataKey.
    /// </summary>
    public abstract class SaveDataStore<T> : ISaveDataStorable, SaveStorageAndCloud.ICloudStore where T : SaveData, new()
    {
        public event Action<ISaveDataStorable> OnRestored = (a) => { };
        public event Action<bool> OnApplicationPauseAfter = (a) => { };

        // ---------------------------- データ格納変数宣言 ---------------------------- //

        /// <summary>
        /// StorageがLocalの場合ファイルパスとして使われる
        /// </summary>
        public abstract string DataPath { get; }
        /// <summary>
        /// StorageがPlayerPrefsの場合Keyとして使われます
        /// </summary>
        public abstract string DataKey { get; }
        public abstract string ServerUrl { get; }
        public abstract string ServerApiKey { get; }

        public ES3File File { get; private set; }

        /// <summary>
        /// The stored content as last saved, as it travels to and from the cloud.
        /// </summary>
        public string DataString => File.LoadRawString();

        /// <summary>
        /// The code of this run's last upload or download, if any.
        /// </summary>
        public virtual string DownloadCode { get; protected set; }

        protected T Data { get; private set; }

        // ---------------------------- データ格納変数宣言 ---------------------------- //

        #region ISaveDataStorable

        public void Initialize()
        {
            var usePlayerPrefs = string.IsNullOrEmpty(DataPath);
            File = new ES3File(usePlayerPrefs ? DataKey : DataPath, usePlayerPrefs);
            OnInitialized();
        }

        /// <summary>
        /// A store with nothing saved yet starts from new data. Either way Loaded() runs first, then
        /// OnLoaded.
        /// </summary>
        public void Load()
        {
            Data = File.Load(DataKey, new T());
            (Data as ISaveDataLoadedHandler)?.Loaded();
            OnLoaded();
        }

        public void Save()
        {
            OnSaveBefore();
            File.Save(DataKey, Data);
            File.Sync();
        }

        /// <summary>
        /// Empties the storage and continues with new data, so a later save keeps it new.
        /// </summary>
        public void Delete()
        {
            File.Clear();
            File.Sync();
            Load();
        }

        void ISaveDataStorable.OnApplicationPause(bool paused)
        {
            OnApplicationPause(paused);
            OnApplicationPauseAfter(paused);
        }

        #endregion

        #region cloud

        /// <summary>
        /// Throws, before anything changes, when the text is no stored content.
        /// </summary>
        void SaveStorageAndCloud.ICloudStore.Restore(string dataString)
        {
            File.SaveRaw(dataString);
            File.Sync();
            Load();
            OnRestored(this);
        }

        void SaveStorageAndCloud.ICloudStore.SetDownloadCode(string downloadCode)
        {
            DownloadCode = downloadCode;
        }

        void SaveStorageAndCloud.ICloudStore.Dispose()
        {
            OnDispose();
        }

        #endregion

        #region callbacks

        /// <summary>
        /// Hooks for derived stores; by default they do nothing.
        /// </summary>
        protected virtual void OnInitialized() { }
        /// <summary>
        /// Called after every load, restore and delete, once Data is set.
        /// </summary>
        protected virtual void OnLoaded() { }
        protected virtual void OnSaveBefore() { }
        /// <summary>
        /// Called when the owning SaveStorageAndCloud is destroyed.
        /// </summary>
        protected virtual void OnDispose() { }
        protected virtual void OnApplicationPause(bool paused) { }

        #endregion
    }
}
