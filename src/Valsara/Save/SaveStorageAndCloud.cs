using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Valsara.Save
{
    /// <summary>
    /// Holds the save stores: loads them at Initialize, saves them on pause and quit, and moves
    /// them to and from the cloud. Cloud protocol (form POST to each store's ServerUrl): fields
    /// "apiKey", "key" (the store's DataKey) and either "data" (upload; "code" joins an upload
    /// already started) answered with the download code, or "code" alone (download) answered with
    /// the data. A refusal answers an HTTP error with the reason as text.
    /// </summary>
    public abstract class SaveStorageAndCloud : MonoBehaviour
    {
        /// <summary>
        /// What the cloud transfer needs from a store beyond ISaveDataStorable.
        /// </summary>
        internal interface ICloudStore : ISaveDataStorable
        {
            string DataKey { get; }
            void Restore(string dataString);
            void SetDownloadCode(string downloadCode);
            void Dispose();
        }

        // ---------------------------- データ格納変数宣言 ---------------------------- //

        private readonly List<ICloudStore> stores = new List<ICloudStore>();

        // ---------------------------- データ格納変数宣言 ---------------------------- //

        protected AppSaveDataStore AppSaveData { get; private set; }

        /// <summary>
        /// True while an upload or a download runs.
        /// </summary>
        public bool IsStartServerProcess { get; private set; }

        #region initialize

        /// <summary>
        /// Registers the app store, lets the derived class add its stores, loads them all and
        /// stamps the app data for this start.
        /// </summary>
        protected void Initialize()
        {
            AppSaveData = new AppSaveDataStore();
            AddStore(AppSaveData);
            OnInitialized();
            foreach (var store in stores)
            {
                store.Load();
            }
            AppSaveData.OpenApp();
        }

        protected abstract void OnInitialized();

        protected void AddStore(ISaveDataStorable store)
        {
            store.Initialize();
            stores.Add((ICloudStore)store);
        }

        /// <summary>
        /// Deletes every store's data; each store continues with new data.
        /// </summary>
        protected void Delete()
        {
            foreach (var store in stores)
            {
                store.Delete();
            }
        }

        #endregion

        #region unity messages

        void OnApplicationPause(bool paused)
        {
            foreach (var store in stores)
            {
                store.OnApplicationPause(paused);
                if (paused)
                {
                    store.Save();
                }
            }
        }

        void OnApplicationQuit()
        {
            OnApplicationPause(true);
        }

        void OnDestroy()
        {
            foreach (var store in stores)
            {
                store.Dispose();
            }
        }

        #endregion

        #region cloud

        /// <summary>
        /// Saves and sends every store that has a ServerUrl. onSuccess gets the download code, which
        /// every store (the app data too) keeps. Does nothing while a transfer runs.
        /// </summary>
        public void Upload(Action<string> onSuccess, Action<string> onFail, Action<int, int, float> onProgress)
        {
            if (!IsStartServerProcess)
            {
                IsStartServerProcess = true;
                StartCoroutine(Transfer(null, onSuccess, onFail, onProgress));
            }
        }

        /// <summary>
        /// Fetches every store with a ServerUrl for the code, then restores them all. On any error
        /// nothing local changes. Does nothing while a transfer runs.
        /// </summary>
        public void DownLoad(string code, Action onSuccess, Action<string> onFail, Action<int, int, float> onProgress)
        {
            if (!IsStartServerProcess)
            {
                IsStartServerProcess = true;
                StartCoroutine(Transfer(code ?? "", c => onSuccess?.Invoke(), onFail, onProgress));
            }
        }

        /// <summary>
        /// Uploads when downloadCode is null, otherwise downloads.
        /// </summary>
        IEnumerator Transfer(string downloadCode, Action<string> onSuccess, Action<string> onFail, Action<int, int, float> onProgress)
        {
            var isUpload = downloadCode == null;
            var targets = stores.FindAll(s => !string.IsNullOrEmpty(s.ServerUrl));
            var answers = new string[targets.Count];
            string error = null;
            for (int i = 0; i < targets.Count && error == null; i++)
            {
                var form = new WWWForm();
                form.AddField("apiKey", targets[i].ServerApiKey);
                form.AddField("key", targets[i].DataKey);
                if (isUpload)
                {
                    targets[i].Save();
                    form.AddField("data", targets[i].DataString);
                }
                if (downloadCode != null)
                {
                    form.AddField("code", downloadCode);
                }

                using (var request = UnityWebRequest.Post(targets[i].ServerUrl, form))
                {
                    yield return request.SendWebRequest();
                    if (request.isNetworkError || request.isHttpError)
                    {
                        var text = request.downloadHandler?.text;
                        error = request.isHttpError && !string.IsNullOrEmpty(text) ? text : request.error;
                        break;
                    }
                    answers[i] = request.downloadHandler.text;
                }
                if (isUpload)
                {
                    downloadCode = answers[i];
                }
                onProgress?.Invoke(i + 1, targets.Count, (i + 1) / (float)targets.Count);
            }

            if (error == null)
            {
                try
                {
                    for (int i = 0; i < targets.Count && !isUpload; i++)
                    {
                        targets[i].Restore(answers[i]);
                    }
                    foreach (var store in stores)
                    {
                        store.SetDownloadCode(downloadCode);
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }

            IsStartServerProcess = false;
            if (error == null)
            {
                onSuccess?.Invoke(downloadCode);
            }
            else
            {
                onFail?.Invoke(error);
            }
        }

        #endregion
    }
}
