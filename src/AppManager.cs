/*
 * Scene-placed bootstrap component that keeps one instance alive for the whole app. The first
 * Awake makes its object persistent and runs Initialize, which loads GameSettings from Resources,
 * creates the save system, passes its UserID to Feedbacker and GarriRixnalytics, then raises
 * OnInitialized. A copy placed in a later scene hands its Canvas and EventSystem references to the
 * surviving instance and then destroys itself. Every Awake, on the first object or a copy,
 * republishes those references through the static properties and sets Dialog.DefaultParent.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

public class AppManager : MonoBehaviour
{
    public static Canvas MainCanvas { get; private set; }
    public static EventSystem EventSystem { get; private set; }
    public static GameSettings Settings { get; private set; }

    public static event System.Action OnInitialized = () => { };

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [Header("※※ 全シーンに必ずこのPrefabを設定 ※※")]
    [SerializeField]
    [Header("メインのCanvasを設定")]
    private Canvas TargetCanvas;
    [SerializeField]
    [Header("EventSystemを設定")]
    private EventSystem TargetEventSystem;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    private static AppManager Instance;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void AwakeBefore()
    {
        // Runs once before the first scene loads, so the 60 fps target is in place before any
        // Awake.
        Application.targetFrameRate = 60;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else if (Instance != this)
        {
            // The copy must happen before Destroy so the persistent instance points at this
            // scene's objects.
            DuplicateAppManager();
            Destroy(gameObject);
        }

        EverySceneAwake();
    }

    void Initialize()
    {
        Settings = Resources.Load<GameSettings>("Common/GameSettings");
        // SaveManager has to exist before AppData.UserID is read on the next two lines.
        SaveManager.Initialze();
        Feedbacker.Initialize(SaveManager.AppData.UserID);
        GarriRixnalytics.Initialize(SaveManager.AppData.UserID);
        OnInitialized();
    }

    void EverySceneAwake()
    {
        MainCanvas = TargetCanvas;
        EventSystem = TargetEventSystem;
        // TargetCanvas must be assigned in every scene, because its GameObject is read here.
        Dialog.DefaultParent = MainCanvas.gameObject;

        if (EventSystem != null)
        {
            // Pointer movement under 15 pixels does not start a drag.
            EventSystem.pixelDragThreshold = 15;
        }
    }

    /// <summary>
    /// Static変数以外のシーン限定の情報をInstanceにコピー
    /// </summary>
    void DuplicateAppManager()
    {
        Instance.TargetCanvas = TargetCanvas;
        Instance.TargetEventSystem = TargetEventSystem;
    }

    [System.Diagnostics.Conditional("DEBUG")]
    void ObjectValidate()
    {
        if (TargetCanvas == null || EventSystem == null)
        {
            Debug.LogWarning("Hierarchy上で未設定のコンポーネントがあります。該当のものが存在する場合は必ず設定してください");
        }
    }
}
