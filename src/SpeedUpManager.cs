/*
 * Runs the ad-rewarded speed-up: watching a video sets a timed speed multiplier, after which a
 * cooldown must pass before the button returns. Both timers live in saved AdsData and count down
 * in Update, so they carry over between sessions, and Start subtracts the time the app was closed.
 * Registered ISpeedUpContent objects receive this manager, and other code can read CurrentSpeed or
 * listen to OnStartSpeedUp and OnEndSpeedUp. The speed-up timer takes priority over the cooldown
 * timer in both Start and Update.
 */
using System.Collections;
using System.Collections.Generic;
using com.norriria.gameworks;
using Valsara.Mediation;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SpeedUpManager : MonoBehaviour
{
    /// <summary>
    /// 1 means normal speed; it holds the configured Magnification only while a speed-up runs.
    /// </summary>
    public float CurrentSpeed { get; private set; } = 1f;

    public event System.Action OnStartSpeedUp = () => { };

    public event System.Action OnEndSpeedUp = () => { };

    [FormerlySerializedAs("SppedUpBtn")]
    [SerializeField]
    private Button SpeedUpBtn;
    [SerializeField]
    private Text SpeedUpMagnificationTxt;
    [SerializeField]
    private Text SpeedUpTimeTxt;
    [SerializeField]
    private ParticleSystem BgParticle;

    #region Fields

    private LoadingExecutorActions videoLoading;

    private int currentSpeedUpSeconds;

    private readonly List<ISpeedUpContent> speedUpContents = new List<ISpeedUpContent>();

    #endregion

    #region Methods

    /// <summary>
    /// Duplicates are ignored. A new content fills the first null or destroyed entry before the
    /// list grows, and it is given this manager either way.
    /// </summary>
    public void AddSpeedUpContent(ISpeedUpContent content)
    {
        if (speedUpContents.Find(o=> o == content) == null)
        {
            for (var i = 0; i < speedUpContents.Count; i++)
            {
                if (speedUpContents[i].IsNullOrDestroyed())
                {
                    speedUpContents[i] = content;
                    speedUpContents[i].SetSpeedUpManager(this);
                    return;
                }
            }

            speedUpContents.Add(content);
            content.SetSpeedUpManager(this);
        }
    }

    /// <summary>
    /// Nulls the entry instead of removing it, so AddSpeedUpContent can reuse the spot.
    /// </summary>
    public void RemoveSpeedUpContent(ISpeedUpContent content)
    {
        for (var i = 0; i < speedUpContents.Count; i++)
        {
            if (speedUpContents[i] == content)
            {
                speedUpContents[i] = null;
                return;
            }
        }
    }

    public void ActiveSpeedUp(bool isActive)
    {
        // The button shows only when requested and no cooldown time is left.
        SpeedUpBtn.gameObject.SetActive(isActive && SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime <= 0);
    }

    private void Awake()
    {
        SpeedUpMagnificationTxt.text = "x" + GameMasterData.GameSetting.SpeedUp.Magnification;
        ActiveTimeTxt(false);
    }

    // Use this for initialization
    private IEnumerator Start()
    {
        this.BgParticle.gameObject.SetActive(true);

        SpeedUpBtn.onClick.AddListener(ClickSpeedUpBtn);

        // While an ad video loads, the button is hidden unless a speed-up is running; it is shown
        // again when loading ends.
        videoLoading = new LoadingExecutorActions
        {
            StartLoading = () =>
            {
                if (SaveManager.GameData.AdsData.SpeedUpLeftTime <= 0f)
                {
                    ActiveSpeedUp(false);
                }
            },
            EndLoading = () =>
            {
                ActiveSpeedUp(true);
            }
        };

        yield return null;

        // 起動した時点でスピードアップ中の場合、経過時間を引く
        if(SaveManager.GameData.AdsData.SpeedUpLeftTime > 0)
        {
            var leftTime = SaveManager.GameData.AdsData.SpeedUpLeftTime;
            var timeElapsed = (float)SaveManager.AppData.ReOpenAppTimeElapsed.TotalSeconds;
            var maxTime = GameMasterData.GameSetting.SpeedUp.Duration;

            // Example: 120 s left at close and 50 s spent closed resumes with 70 s; 200 s closed
            // clamps to 0, and no speed-up starts.
            SaveManager.GameData.AdsData.SpeedUpLeftTime = leftTime = Mathf.Clamp(leftTime - timeElapsed, 0.0f, maxTime);

            if(leftTime > 0)
            {
                StartSpeedUp(leftTime);
            }

        }
        // 起動した時点でスピードアップ中断中の場合、経過時間を引く
        else if(SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime > 0)
        {
            var leftTime = SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime;
            var timeElapsed = (float)SaveManager.AppData.ReOpenAppTimeElapsed.TotalSeconds;
            var maxTime = GameMasterData.GameSetting.SpeedUp.WaitigForNext;

            SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime = leftTime = Mathf.Clamp(leftTime - timeElapsed, 0.0f, maxTime);

            if(leftTime > 0)
            {
                EndSpeedUpAndStartWaitingForNext(leftTime);
            }
        }
    }

    private void OnDisable()
    {
    }

    private void ClickSpeedUpBtn()
    {
        // SE virtualpetstore_sounds
        SoundManager.PlaySE("speed_up");

        // StartSpeedUp runs in the first callback passed to ShowVideo; the second, dismiss
        // callback does nothing.
        SingletonMono<GameAdManager>.Instance.ShowVideo(()=>
        {
            StartSpeedUp(GameMasterData.GameSetting.SpeedUp.Duration);

        },()=>
        {
            // video dissmiss callback
        });
    }

    private void Update()
    {
        // スピードアップ中
        if(SaveManager.GameData.AdsData.SpeedUpLeftTime > 0.0f)
        {
            SaveManager.GameData.AdsData.SpeedUpLeftTime -= Time.deltaTime;
            // Whole seconds are rounded up, so 0.2 s left still shows 00:01.
            DisplayTime(Mathf.CeilToInt(SaveManager.GameData.AdsData.SpeedUpLeftTime));

            // スピードアップ終了
            if(SaveManager.GameData.AdsData.SpeedUpLeftTime <= 0.0f)
            {
                // Reaching zero starts the full configured cooldown.
                EndSpeedUpAndStartWaitingForNext(GameMasterData.GameSetting.SpeedUp.WaitigForNext);
            }
        }
        // スピードアップ次回待機中
        else if(SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime > 0.0f)
        {
            SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime -= Time.deltaTime;

            if(SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime <= 0.0f)
            {
                // The button reappears once; after that both timers are zero and Update does
                // nothing.
                ActiveSpeedUp(true);
            }
        }
    }

    #region Flow

    private void StartSpeedUp(float speedUpTime)
    {
        // Removing the click listener keeps a second video from being started during the speed-up;
        // EndSpeedUpAndStartWaitingForNext adds it back.
        SpeedUpBtn.onClick.RemoveListener(ClickSpeedUpBtn);

        SaveManager.GameData.AdsData.SpeedUpLeftTime = speedUpTime;

        CurrentSpeed = GameMasterData.GameSetting.SpeedUp.Magnification;

        ActiveTimeTxt(true);

        this.BgParticle.Play();

        this.OnStartSpeedUp();
    }

    private void EndSpeedUpAndStartWaitingForNext(float waitingForNextSpeedUpLeftTime)
    {
        // Removing before adding avoids registering the click handler twice.
        SpeedUpBtn.onClick.RemoveListener(ClickSpeedUpBtn);
        SpeedUpBtn.onClick.AddListener(ClickSpeedUpBtn);

        ActiveSpeedUp(false);

        ActiveTimeTxt(false);

        CurrentSpeed = 1f;

        this.BgParticle.Stop();

        this.OnEndSpeedUp();

        SaveManager.GameData.AdsData.WaitingForNextSpeedUpLeftTime = waitingForNextSpeedUpLeftTime;
    }

    #endregion

    #region Display Text Utilities

    private void DisplayTime(int totalSeconds)
    {
        // Text is rebuilt only when the shown second changes. TimeSpan.Minutes drops the hours, so
        // 3700 s shows 01:40.
        if (totalSeconds != currentSpeedUpSeconds)
        {
            currentSpeedUpSeconds = totalSeconds;
            var timeSpan = System.TimeSpan.FromSeconds(totalSeconds);
            SpeedUpTimeTxt.text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    private void ActiveTimeTxt(bool isActive)
    {
        SpeedUpTimeTxt.gameObject.SetActive(isActive);
        // The time text and the multiplier text swap visibility.
        SpeedUpMagnificationTxt.gameObject.SetActive(!isActive);
    }

    #endregion

    #endregion Methods
}
