/*
 * Plays background music and queued sound effects from clips loaded out of Resources, and saves
 * the BGM and SE on/off settings in PlayerPrefs. A single persistent instance is created from a
 * prefab on first access to Intc, and each static call goes through it. AudioSources on the object
 * are assigned lazily: the first becomes the BGM source and the rest play SEs, with one queued
 * clip started per frame. Turning BGM on or off switches the mixer between the all and bgm_off
 * snapshots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using GameSoundsName;

/// <summary>
/// Values index into the SnapShot array, so their order must match the Inspector entries.
/// </summary>
public enum SnapShotState
{
    all,
    bgm_off,
}

/// <summary>
/// Used as integer keys into Clips.
/// </summary>
public enum SoundsClipState
{
    BGM,
    SE
}

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys; a stored 1 means enabled, and a missing key defaults to enabled.
    /// </summary>
    private static readonly string BGM_PRFX_PP = "bgmDirection";
    private static readonly string SE_PRFX_PP = "seDirection";

    private static SoundManager intc;

    [SerializeField]
    private AudioMixer Mixer;

    [SerializeField]
    private AudioMixerGroup[] MixerGroup;

    [SerializeField]
    private AudioMixerSnapshot[] SnapShot;
    private bool IsEnableBgm;
    private bool IsEnableSe;
    private AudioSource BgmSource;

    /// <summary>
    /// Slot 0 holds the target snapshot and slot 1 the previous one; with DirectionWeights of 1 and
    /// 0 the mixer moves fully to slot 0.
    /// </summary>
    AudioMixerSnapshot[] CurrentSnapshots = new AudioMixerSnapshot[2];

    float[] DirectionWeights = new float[] {
        1.0f,
        0.0f
    };
    private Dictionary<int, AudioClips> Clips = new Dictionary<int, AudioClips>();

    /// <summary>
    /// Clips wait here until Update finds an idle SE source.
    /// </summary>
    private Queue<AudioClip> SeQueue = new Queue<AudioClip>();
    private List<AudioSource> SeSources = new List<AudioSource>();
    private string CurrentBgm = string.Empty;
    private bool IsStartSeDirection = false;




    #region Methods

    /// <summary>
    /// 一回SoundManagerのインスタンス取得処理を通さないと音が出ない。
    /// </summary>
    public static SoundManager Intc
    {
        get
        {
            if (intc == null)
            {
                // Instantiating the prefab runs Awake, which loads the clips and applies the saved
                // settings.
                intc = Instantiate(
                        Resources.Load<SoundManager>("Sounds/SoundManager"),
                        Vector3.zero,
                        Quaternion.identity);
                DontDestroyOnLoad(intc.gameObject);
            }
            return intc;
        }
    }

    private void Awake()
    {
        if (intc && intc != this)
        {
            Destroy(gameObject);
            return;
        }

        SetClips(SoundsClipState.SE, "Sounds/SE");
        SetClips(SoundsClipState.BGM, "Sounds/BGM");

        this.IsEnableBgm = PlayerPrefs.GetInt(BGM_PRFX_PP, 1) == 1;
        this.IsEnableSe = PlayerPrefs.GetInt(SE_PRFX_PP, 1) == 1;

        // The initial snapshot follows the saved BGM setting and is applied with zero transition
        // time.
        CurrentSnapshots[0] = this.IsEnableBgm ? GetSnapShot(SnapShotState.all) : GetSnapShot(SnapShotState.bgm_off);

        SnapShotDirection(CurrentSnapshots[0], 0);
    }

    /// <summary>
    /// Called lazily from playBgm or playSe on first use. The first AudioSource component is routed
    /// to MixerGroup 0 as BGM, and every other one to MixerGroup 1 as SE.
    /// </summary>
    private void SetUpAudioSouces()
    {
        var audioSouces = GetComponents<AudioSource>();

        // set for BGM
        for (var i = 0; i < audioSouces.Length; i++)
        {
            if (BgmSource == null)
            {
                audioSouces[i].outputAudioMixerGroup = this.MixerGroup[0]; // BGM用のAudioMixerGroupの指定
                BgmSource = audioSouces[i];

            }
            else
            {
                audioSouces[i].outputAudioMixerGroup = this.MixerGroup[1]; // SE用のAudioMixerGroupの指定
                SeSources.Add(audioSouces[i]);
            }
        }
    }

    private void Update()
    {
        // Update does nothing until playSe raises this flag, and lowers it again once the queue is
        // empty or SE is disabled.
        if (!IsStartSeDirection) return;

        // SE virtual pet store sounds
        if (SeQueue.Count > 0)
        {
            // play SE
            for (var i = 0; i < SeSources.Count; i++)
            {
                // Only one clip starts per frame, on the first idle source; if every source is
                // busy the clip stays queued for a later frame.
                if (!SeSources[i].isPlaying)
                {
                    SeSources[i].clip = SeQueue.Dequeue();
                    SeSources[i].Play();

                    StartCoroutine(WaitingForFinishPlay(SeSources[i]));
                    break;
                }
            }
        }

        IsStartSeDirection = IsEnableSe && SeQueue.Count > 0;
    }

    private IEnumerator WaitingForFinishPlay(AudioSource souces)
    {
        while (souces.isPlaying)
            yield return null;

        // Clearing the clip after playback makes StopAllSe and StopSe skip this source.
        souces.clip = null;
    }

    private void OnDestroy()
    {
        intc = null;
    }

    #endregion Methods

    #region StaticAccessors

    public static bool IsEnableBGM => Intc.IsEnableBgm;

    public static void PlayBGM(string name, bool isLoop = true)
    {
        Intc.playBgm(name, isLoop);
    }

    public static bool IsEnableSE => Intc.IsEnableSe;

    public static void PlaySE(string name)
    {
        Intc.playSe(name);
    }

    public static void BGMActve(bool isActive)
    {
        // SeAndBgmActive runs only on a real change, so the setting is saved and the snapshot
        // switched only then.
        if (isActive != Intc.IsEnableBgm)
        {
            Intc.SeAndBgmActive(Intc.IsEnableSe, isActive);
        }
    }

    public static void SEActive(bool isActive)
    {
        if (isActive != Intc.IsEnableSe)
        {
            Intc.SeAndBgmActive(isActive, Intc.IsEnableBgm);
        }
    }

    public static void DisableAllSounds()
    {
        Intc.SeAndBgmActive(false, false);
    }

    #endregion

    #region Setter Getter

    private void SetClips(SoundsClipState type, string folderName)
    {
        this.Clips[(int)type] = new AudioClips(folderName);
    }

    private AudioClips GetClips(SoundsClipState type)
    {
        return this.Clips[(int)type];
    }

    #endregion Setter Getter

    #region BGM

    /// <summary>
    /// BGMの設定と再生.
    /// </summary>
    private void playBgm(string name, bool isLoop = true)
    {
        if (this.BgmSource == null) SetUpAudioSouces();
        // While BGM is off the name is kept, so turning BGM on plays the track asked for last.
        if (!this.IsEnableBgm) this.CurrentBgm = name;
        // Asking for the track already loaded on the BGM source returns without restarting it.
        if (this.BgmSource.clip != null && name == this.BgmSource.clip.name) return;

        var souce = this.GetBgm(name);
        if (souce == null) return; // if the souce is not exist, don't do anything

        this.BgmSource.Stop();
        this.BgmSource.clip = souce;
        this.BgmSource.loop = isLoop;
        this.BgmSource.Play();
        this.CurrentBgm = this.BgmSource.clip.name;
    }

    /// <summary>
    /// 指定されたBGMのnameに対応したAudioClipを取得
    /// </summary>
    private AudioClip GetBgm(string name)
    {
        if (!this.IsEnableBgm || string.IsNullOrEmpty(name)) return null;//再生しない場合はnullを返す
        return this.GetClips(SoundsClipState.BGM).GetSouce(name);
    }

    /// <summary>
    /// 現在再生中のBGMを停止する
    /// </summary>
    private void StopBgm()
    {
        if (this.BgmSource.clip == null) return;
        this.BgmSource.Stop();
        this.BgmSource.clip.UnloadAudioData();
        this.BgmSource.clip = null;
        this.CurrentBgm = string.Empty;
    }

    #endregion BGM

    #region SE

    // SEの再生中はループする
    // AudioSourceの再生が止まり次第アイテムを消化してく
    // キューが空になったら処理を止める

    /// <summary>
    /// SEをキューに追加して再生を開始する。
    /// </summary>
    private void playSe(string name)
    {
        if (this.SeSources.Count == 0) SetUpAudioSouces();
        // Sources are set up even while SE is off; requests are then dropped rather than queued.
        if (!this.IsEnableSe) return;

        var souce = this.GetClips(SoundsClipState.SE).GetSouce(name);

        this.SeQueue.Enqueue(souce);

        this.IsStartSeDirection = true;
    }

    /// <summary>
    /// 再生中のSEを止める
    /// </summary>
    private void StopAllSe()
    {
        this.SeQueue.Clear();

        for (var i = 0; i < SeSources.Count; i++)
        {
            if (SeSources[i].clip == null) continue;
            SeSources[i].Stop();
            SeSources[i].clip.UnloadAudioData();
            SeSources[i].clip = null;
        }
    }

    /// <summary>
    /// 指定したSEが再生中なら止める
    /// </summary>
    private void StopSe(string name)
    {
        for (var i = 0; i < SeSources.Count; i++)
        {
            if (SeSources[i].clip == null) continue;
            if (SeSources[i].clip != null && SeSources[i].clip.name != name) continue;

            SeSources[i].Stop();
            SeSources[i].clip.UnloadAudioData();
            SeSources[i].clip = null;
        }
    }

    #endregion SE

    #region Direction

    private void SeAndBgmActive(bool IsEnableSe, bool IsEnableBgm)
    {
        this.IsEnableSe = IsEnableSe;
        this.IsEnableBgm = IsEnableBgm;

        // Resumes CurrentBgm when BGM is enabled; playBgm returns early if that clip is already
        // loaded.
        if (IsEnableBgm && !string.IsNullOrEmpty(Intc.CurrentBgm))
        {
            playBgm(this.CurrentBgm);
        }

        if (!IsEnableSe)
        {
            StopAllSe();
        }

        // SnapShotDirection uses this bgm_off snapshot only when BGM is off; otherwise it moves to
        // the all snapshot over 1.5 seconds.
        SnapShotDirection(this.GetSnapShot(SnapShotState.bgm_off));

        PlayerPrefs.SetInt(SE_PRFX_PP, IsEnableSe ? 1 : 0);
        PlayerPrefs.SetInt(BGM_PRFX_PP, IsEnableBgm ? 1 : 0);
    }

    private void SnapShotDirection(AudioMixerSnapshot targesnapshots, float changeSpeed = 1.5f)
    {
        // The previous target is shifted into slot 1 before the new target is written to slot 0.
        CurrentSnapshots[1] = CurrentSnapshots[0];

        if (this.IsEnableBgm) CurrentSnapshots[0] = this.GetSnapShot(SnapShotState.all);
        else CurrentSnapshots[0] = targesnapshots;
        Mixer.TransitionToSnapshots(CurrentSnapshots, DirectionWeights, changeSpeed);
    }

    private AudioMixerSnapshot GetSnapShot(SnapShotState target)
    {
        return SnapShot[(int)target];
    }

    #endregion Direction
}
