/*
 * Serializable app-level record: user id, download code, launch count and last close time.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class AppSaveData : SaveData
{
    public string UserID;

    /// <summary>
    /// ダウンロードコード
    /// </summary>
    public string DownloadCode;

    public int OpenAppCount;
    public DateTime CloseAppDate;
}
