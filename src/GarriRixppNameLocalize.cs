/*
 * Lazily loads the app-name localization asset from Resources and caches it in a static field.
 * HasLanguage is false when the asset is missing.
 */
using System.IO;
using UnityEngine;

public sealed class GarriRixppNameLocalize
{
    public readonly static string ResourcesPath = Path.Combine(ROOT_PATH, OBJ_NAME);
    public const string ROOT_PATH = "GarriRixppName";
    public const string OBJ_NAME = "LocalizeData";
    private static Valsara.AppNameLocalize.AppNameLocalizeData data;

    public static bool HasLanguage()
    {
        return GetData() != null && GetData().HasLanguage();
    }

    public static Valsara.AppNameLocalize.AppNameLocalizeData GetData()
    {
        // A missing asset leaves data null, so every call repeats the Resources load.
        if (data != null) return data;

        return data = LoadData();
    }

    private static Valsara.AppNameLocalize.AppNameLocalizeData LoadData()
    {
        return Resources.Load<Valsara.AppNameLocalize.AppNameLocalizeData>(ResourcesPath);
    }
}
