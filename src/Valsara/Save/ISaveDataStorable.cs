/*
 * Save data storage contract: Initialize, Load, Save and Delete calls, an ES3File, server URL and
 * key, and events for restore and after application pause.
 */
using System;

namespace Valsara.Save
{
    public interface ISaveDataStorable
    {
        event Action<ISaveDataStorable> OnRestored;
        event Action<bool> OnApplicationPauseAfter;
        ES3File File { get; }
        string ServerUrl { get; }
        string ServerApiKey { get; }
        string DataString { get; }
        string DownloadCode { get; }
        void Initialize();
        void Load();
        void Save();
        void Delete();
        void OnApplicationPause(bool paused);
    }
}
