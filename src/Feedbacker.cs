/*
 * A persistent singleton feedback dialog that sends a player's message to Slack, together with an
 * optional half-size screenshot and the error log captured since the last successful send.
 * Initialize instantiates the prefab from Resources, and Awake keeps the first instance across
 * scenes and destroys any duplicates. HandleLog appends errors to a shared log string from any
 * thread. SendToSlack posts the report, then uploads the log as a separate file. The callback in
 * ClickSendBtn trims only the uploaded part of the log on success, and IsSending blocks closing,
 * screenshots and new sends while a request runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public sealed class Feedbacker : MonoBehaviour
{
    public const string RESOURCES_DIALOG_PATH = "Feedbacker/Feedbacker";
    public const string RESOURCES_SETTING_PATH = "Feedbacker/Setting";


    /// <summary>
    /// Used by every static member. Static calls made before any instance has run Awake do nothing.
    /// </summary>
    private static Feedbacker instance;

    [SerializeField]
    private GameObject parent = null;
    [SerializeField]
    private GameObject contentParent = null;
    [SerializeField]
    private InputField inputField = null;
    [SerializeField]
    private Dropdown dropdown = null;
    [SerializeField]
    private Button sendBtn = null;
    [SerializeField]
    private Button showScreenShotBtn = null;
    [SerializeField]
    private Image screenShotIcon = null;
    [SerializeField]
    private Button closeBtn = null;

    [SerializeField]
    private GameObject sendingParent = null;
    [SerializeField]
    private Text logTxt = null;
    [SerializeField]
    private Button screenshotBtn = null;


    /// <summary>
    /// Both events start with an empty delegate, so they can be invoked without a null check.
    /// </summary>
    public static event Action OnOpen = delegate { };
    public static event Action<bool> OnClose = delegate { };

    /// <summary>
    /// Set only when Initialize creates the instance. A dialog that already exists in a scene keeps
    /// a null UserID, and that null is what the report and file names then contain.
    /// </summary>
    public string UserID { get; private set; }
    public bool IsSending { get; private set; }
    public bool IsOpen { get; private set; }
    private string logStg = null;
    // HandleLog can run on any thread: the log is changed only under this lock, and the scene is
    // read only on the main thread.
    private readonly object logLock = new object();
    private System.Threading.Thread mainThread;
    // How much of the log the running send has uploaded; success clears only that much.
    private int sentLogLength = 0;
    /// <summary>
    /// Becomes true after a successful send and is reported through OnClose, then reset when the
    /// dialog closes.
    /// </summary>
    private bool sendedFeedback = false;
    /// <summary>
    /// Stays null unless Start finds a Cloud Build manifest. SendToSlack adds it to the report only
    /// when it is non-empty.
    /// </summary>
    private string cloudBuildInfo = null;
    public List<IFeedbackerHandler> feedbackerHandlers = new List<IFeedbackerHandler>();

    private FeedbackerSetting setting = null;

    private void Awake()
    {
        // The first Awake claims the singleton. A later copy destroys itself and returns before it
        // loads settings or records the thread.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Holds the Slack channel, the encrypted token and the decryption password that
        // SendToSlack reads.
        this.setting = Resources.Load<FeedbackerSetting>(RESOURCES_SETTING_PATH);
        // Recorded so that HandleLog can tell whether it runs on the thread that may query
        // SceneManager.
        this.mainThread = System.Threading.Thread.CurrentThread;
    }

    private void Start()
    {
        SetUp();
        sendBtn.onClick.AddListener(ClickSendBtn);
        showScreenShotBtn.onClick.AddListener(ClickShowScreenShotBtn);
        closeBtn.onClick.AddListener(ClickCloseBtn);
        screenshotBtn.onClick.AddListener(ClickScreenShotBtn);

        // Appending to the null field works because string concatenation treats null as empty.
        if (CloudBuildManifestLoader.HasManifest())
        {
            var manifest = CloudBuildManifestLoader.GetManifest();
            this.cloudBuildInfo += "【Cloud Build Manifest】\n";
            this.cloudBuildInfo += "Target Name : " + manifest.CloudBuildTargetName + "\n";
            this.cloudBuildInfo += "Build Number : #" + manifest.BuildNumber + "\n";
            this.cloudBuildInfo += "Unity : " + manifest.UnityVersion + "\n";
            this.cloudBuildInfo += "Branch : " + manifest.ScmBranch ;
        }
    }


    private void OnEnable()
    {
        // The threaded variant can fire from worker threads. The handler is attached only while
        // this component is enabled.
        Application.logMessageReceivedThreaded += HandleLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceivedThreaded -= HandleLog;
    }


    /// <summary> 開発初期に作った仕様なので、インスタンスを作るので、ないなら作るみたいな感じの実装 </summary>
    public static void Initialize(string userID)
    {
        // When an instance already exists, userID is ignored and UserID keeps its earlier value.
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<Feedbacker>(RESOURCES_DIALOG_PATH));
            instance.UserID = userID;
        }
    }


    /// <summary> 外部から表示するとき </summary>
    public static void Open()
    {
        if (instance != null)
        {
            instance.ClickOpen();
        }
    }

    public static void AddHandler(IFeedbackerHandler handler)
    {
        // Duplicates are ignored, and handlers added before an instance exists are dropped.
        if (instance != null && !instance.feedbackerHandlers.Contains(handler))
        {
            instance.feedbackerHandlers.Add(handler);
        }
    }

    public static void RemoveHandler(IFeedbackerHandler handler)
    {
        if (instance != null)
        {
            instance.feedbackerHandlers.Remove(handler);
        }
    }


    private void SetUp()
    {
        // Resets to the closed state with the form visible, both at start and on every close.
        parent.gameObject.SetActive(false);
        contentParent.gameObject.SetActive(true);
        sendingParent.gameObject.SetActive(false);
        screenshotBtn.gameObject.SetActive(false);
        this.IsOpen = false;
    }

    private void ClickOpen()
    {
        if (!IsOpen)
        {
            parent.gameObject.SetActive(true);
            this.IsOpen = true;
            OnOpen();
        }
    }
    private void ClickCloseBtn()
    {
        if (this.IsSending)
        {
            return;
        }
        // OnClose receives whether anything was sent during this opening; the flag is cleared
        // afterwards.
        SetUp();
        OnClose(sendedFeedback);
        this.sendedFeedback = false;
    }

    private void ClickSendBtn()
    {
        // Trimming means that a message of only whitespace is rejected like an empty one.
        var message = inputField.text.Trim();
        if (this.IsSending || string.IsNullOrEmpty(message))
        {
            return;
        }

        // The overlay stays up and the close button stays hidden until the send callback restores
        // it.
        sendingParent.SetActive(true);
        closeBtn.gameObject.SetActive(false);
        logTxt.text = "送信中です。\nアプリを閉じずそのままお待ちください。";
        // Success clears the sent log, screenshot, category and text. Failure keeps them so the
        // player can retry.
        StartCoroutine(SendToSlack(message, (success, msg) =>
        {
            var report = string.Empty;
            if (success)
            {
                report = "送信完了しました。\nお問い合わせありがとうございます。";
                sendedFeedback = true;
                // Keeps the errors that were logged while the upload ran. For example, 500
                // characters uploaded plus 80 new ones leaves those 80. When no log was sent,
                // sentLogLength is 0 and the log stays whole.
                lock (logLock) { this.logStg = this.logStg?.Substring(this.sentLogLength); }
                if (screenShotIcon.sprite != null)
                {
                    var spr = screenShotIcon.sprite;
                    screenShotIcon.sprite = null;
                    // Frees the texture that CreateScreenshot allocated for the previous capture.
                    DestroyImmediate(spr.texture);
                }
                this.dropdown.value = 0;
                this.inputField.text = string.Empty;
            }
            else
            {
                report = "送信に失敗しました。\n申し訳ありません。お手数ですがお時間を空けてお試しください。";
            }
            logTxt.text = report;
            closeBtn.gameObject.SetActive(true);
        }));

    }

    private void ClickShowScreenShotBtn()
    {
        if (this.IsSending)
        {
            return;
        }
        // The form is hidden so that the next tap on the capture button takes a screenshot without
        // it.
        contentParent.gameObject.SetActive(false);
        screenshotBtn.gameObject.SetActive(true);
    }

    private void ClickScreenShotBtn()
    {
        if (this.IsSending)
        {
            return;
        }
        screenshotBtn.gameObject.SetActive(false);

        // Any earlier capture's texture is released before a new one replaces it.
        if (screenShotIcon.sprite != null)
        {
            var spr = screenShotIcon.sprite;
            screenShotIcon.sprite = null;
            DestroyImmediate(spr.texture);
        }
        // The form is shown again only when the new sprite is ready.
        StartCoroutine(CreateScreenshot(tex =>
        {
            var rect = new Rect(0, 0, tex.width, tex.height);
            var pivot = new Vector2(0.5f, 0.5f);
            screenShotIcon.sprite = Sprite.Create(tex, rect, pivot);
            contentParent.gameObject.SetActive(true);
        }));
    }


    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Only errors, asserts and exceptions are kept. The string grows with each one until a
        // successful send clears what it uploaded.
        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            // SceneManager is queried only on the main thread. Other threads record a placeholder
            // instead.
            var scene = System.Threading.Thread.CurrentThread == mainThread ? UnityEngine.SceneManagement.SceneManager.GetActiveScene().name : "(other thread)";
            string stg = $"[{System.DateTime.Now.ToString("yyyy.MM.dd HH:mm")}] Scene : {scene}\n[{type}] {condition}\n{stackTrace}\n";
            lock (logLock) { logStg += stg; }
        }
    }

    private IEnumerator SendToSlack(string message, Action<bool, string> callBack)
    {
        this.IsSending = true;
        // Reset so that a send which uploads no log trims nothing on success.
        this.sentLogLength = 0;
        byte[] srcData = null;
        if (screenShotIcon.sprite != null)
        {
            srcData = screenShotIcon.sprite.texture.EncodeToPNG();
        }

        // The stored token is Base64 ciphertext that RijndaelEncryption.Decrypt opens with the
        // setting's password.
        var token = UnityCipher.RijndaelEncryption.Decrypt(setting.SlackTokenEncrypted, setting.EncryptPassword);

        var report = string.Empty;
        // The report begins with the category chosen in the dropdown.
        report += "「" + dropdown.options[dropdown.value].text + "の報告」が届きました\n\n";
        report += "【ゲーム】\nGame Names : " + Application.productName + " (" + Application.identifier + ")\nGameVersion : "+ Application.version + "\nScene : " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\n";
        report += "【環境】\nUserID : " + UserID + "\nOS : " + SystemInfo.operatingSystem + "\nDevice : " + SystemInfo.deviceModel + "\n";
        if (!string.IsNullOrEmpty(this.cloudBuildInfo))
        {
            report += this.cloudBuildInfo + "\n";
        }
        report += "【送信時間】\n" + System.DateTime.Now.ToString("yyyy.MM.dd HH:mm") + "\n\n";
        report += "【メッセージ】\n" + message + "\n\n";

        // Null handlers and empty messages are skipped. GetAddFeedbackMessage is called twice for
        // each handler.
        if (this.feedbackerHandlers.Count > 0)
        {
            report += "【追加メッセージ】\n";
            foreach (var handler in feedbackerHandlers)
            {
                if (!string.IsNullOrEmpty(handler?.GetAddFeedbackMessage()))
                {
                    report += handler?.GetAddFeedbackMessage() + "\n";
                }
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("token", token);
        // With a screenshot the report becomes the comment of a file upload; without one it is
        // posted as a plain message, and the two endpoints use different field names.
        if (srcData != null)
        {
            form.AddField("channels", setting.SlackChannel);
            form.AddField("initial_comment", report);
            form.AddField("title", "screenShot");
            form.AddBinaryData("file", srcData, "SRC_" + Application.productName + "_" + Application.identifier + "_" + this.UserID + ".png", "image/png");
        }
        else
        {
            form.AddField("channel", setting.SlackChannel);
            form.AddField("text", report);
        }

        using (UnityWebRequest request = UnityWebRequest.Post(srcData!=null? "https://slack.com/api/files.upload": "https://slack.com/api/chat.postMessage", form))
        {
            yield return request.SendWebRequest();
            // ErrorLogの添付が本体
            if (string.IsNullOrEmpty(this.logStg) || request.isHttpError || request.isNetworkError)
            {
                // A failed first request ends the send with its error and skips the log upload. If
                // it succeeded and no log is held, success carries Slack's response text.
                if (request.isHttpError || request.isNetworkError)
                {
                    callBack?.Invoke(false, request.error);
                }
                else
                {
                    callBack?.Invoke(true, request.downloadHandler.text);
                }
            }
            else
            {
                // The log goes up as a second file only after the report has been posted.
                WWWForm form2 = new WWWForm();
                form2.AddField("token", token);
                form2.AddField("channels", setting.SlackChannel);
                form2.AddField("title", "ErrorLog_" + Application.productName + "_" + Application.identifier + "_" + this.UserID + ".txt");
                // The length of this snapshot is what a successful send later removes from the
                // front of the log.
                var sentLog = logStg;
                this.sentLogLength = sentLog.Length;
                form2.AddField("content", sentLog);
                using (UnityWebRequest request2 = UnityWebRequest.Post("https://slack.com/api/files.upload", form2))
                {
                    yield return request2.SendWebRequest();
                    if (request2.isHttpError || request2.isNetworkError)
                    {
                        // The reported error combines both requests, although only the second one
                        // failed here.
                        callBack?.Invoke(false, "[src] " + request.error + "\n[log] " + request2.error);
                    }
                    else
                    {
                        callBack?.Invoke(true, "[src] " + request.downloadHandler.text + "\n[log] " + request2.downloadHandler.text);
                    }
                }
            }
        }
        // Cleared after the callback has run, so the callback still sees IsSending as true.
        this.IsSending = false;
    }


    private IEnumerator CreateScreenshot(System.Action<Texture2D> callBack)
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D srcTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        srcTex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        srcTex.Apply();

        //リサイズ
        int resize_width = Screen.width / 2;
        int resize_height = Screen.height / 2;

        srcTex.filterMode = FilterMode.Point;

        // The capture is halved by a point-filtered Blit, so a 1080x1920 screen becomes 540x960.
        RenderTexture rt = RenderTexture.GetTemporary((resize_width), (resize_height));
        rt.filterMode = FilterMode.Point;

        RenderTexture.active = rt;
        Graphics.Blit(srcTex, rt);

        // This texture goes to the callback, which becomes its owner. It is destroyed by the next
        // capture or by a successful send.
        Texture2D convTex = new Texture2D(resize_width, resize_height);
        convTex.ReadPixels(new Rect(0, 0, (resize_width), (resize_height)), 0, 0);
        convTex.Apply();

        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);

        // The full-size capture is no longer needed once it has been downsampled.
        DestroyImmediate(srcTex);

        callBack?.Invoke(convTex);
    }
}
