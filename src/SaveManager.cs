/*
 * Persistent save coordinator built on SaveStorageAndCloud. Initialze creates it once on a new
 * GameObject, runs the base Initialize and keeps it across scenes, and OnInitialized registers the
 * GameSaveDataStore. The static GameData, AppData, SaveAll and DeleteAll all go through Instance,
 * so Initialze has to run first.
 */
using Valsara.Save;
using UnityEngine;

public sealed class SaveManager : SaveStorageAndCloud
{


    public const string SERVER_URI = "https://saves.example/test/EasySave/ES3Cloud.php";

    // APIキー
    public const string SERVER_API_KEY = "YOUR_API_KEY";


    public static SaveManager Instance { get; private set; }

    public static GameSaveDataStore GameData => Instance.gameSaveData;

    public static AppSaveDataStore AppData => Instance.AppSaveData;



    public static void DeleteAll()
    {
        Instance.Delete();
    }

    void Awake()
    {
        // AddComponent runs Awake before Initialze assigns Instance, so the object created there
        // passes this check.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    // コールバック定義
    protected override void OnInitialized()
    {

        // Reads Instance, which Initialze assigns before calling Initialize.
        AddStore(Instance.gameSaveData);
    }

    public static void Initialze()
    {
        if (Instance == null)
        {
            Instance = new GameObject("SaveManager").AddComponent<SaveManager>();
            Instance.Initialize();
            DontDestroyOnLoad(Instance.gameObject);
        }
    }


    public static void SaveAll()
    {
        AppData.Save();
        GameData.Save();
    }

    GameSaveDataStore gameSaveData = new GameSaveDataStore();
}
