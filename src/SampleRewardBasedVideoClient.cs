/*
 * A placeholder rewarded-video client that never has an ad loaded, so it drives the can't-load
 * flow. LoadAd arms a timer, and Update raises OnCantLoadAds after twenty seconds. Showing in that
 * state raises opening and started but grants nothing until RewordedForCantLoadAds is called. That
 * call pays a reward of one to both the event and the stored callback, closes the ad, and restarts
 * loading through CancelCantLoadAds.
 */
using System;
using UnityEngine;

using Valsara.Mediation.Common;

//広告が表示できない場合のフロー
public sealed class SampleRewardBasedVideoClient : NeedLoadingAdsBase, IRewardBasedVideoAdClient, ICantLoadAdsDelegate
{
    private const float ADS_LOAD_TIME_OUT = 20f;
    private Valsara.Mediation.ValsaraReward RewordObj = null;
    private Action<Valsara.Mediation.ValsaraReward> RewordCallBack;

    public event Action OnAdLoaded = delegate { };
    public event Action OnAdFailedToLoad = delegate { };
    public event Action OnAdOpening = delegate { };
    public event Action OnAdClosed = delegate { };
    public event Action OnAdStarted = delegate { };
    public event Action<Valsara.Mediation.ValsaraReward> OnAdRewarded = delegate { };


    public event Action OnCantLoadAds = delegate { };
    public event Action OnCancelCantLoadAds = delegate { };
    private bool IsCantLoadVideo = false;

    private bool IsNowLoading = false;

    private float timeElapsed = 0f;

    public void OnInitialized()
    {

    }

    /// <summary>
    /// IsLoaded is always false here. The loaders are told at once that loading ended and both the
    /// loaded and failed events fire, but IsNowLoading stays set, so Update switches to the
    /// can't-load flow after ADS_LOAD_TIME_OUT.
    /// </summary>
    public void LoadAd()
    {
        if (!IsLoaded())
        {
            StartLoading();
            IsNowLoading = true;
            EndLoading();
            IsCantLoadVideo = false;
            OnAdLoaded();
            OnAdFailedToLoad();
        }
        else
        {
            EndLoading();
            IsNowLoading = false;
            IsCantLoadVideo = false;
        }
    }


    public override bool IsLoaded()
    {
        return false;
    }

    public void ShowRewardBasedVideoAd(Action<Valsara.Mediation.ValsaraReward> callBack)
    {
        // Stored even when nothing is shown, so that a later RewordedForCantLoadAds can pay this
        // caller.
        RewordCallBack = callBack;
        if (!IsCantLoadVideo && IsLoaded())
        {
            OnAdOpening();
            OnAdStarted();

            RewordObj = new Valsara.Mediation.ValsaraReward();
            callBack?.Invoke(this.RewordObj);
            this.RewordObj = null;
            this.RewordCallBack = null;
            OnAdClosed();
        }
        else if (IsCantLoadVideo)
        {

            OnAdOpening();
            OnAdStarted();

            // Clearing the flag does not restart the timer, because IsNowLoading was already
            // cleared at the time-out. Update stays idle until LoadAd runs again.
            IsCantLoadVideo = false;


        }
    }


    /// <summary>
    /// Ａｄｍｏｂの読み込み時間をカスタム
    /// </summary>
    void Update()
    {
        // Counts only while a load is pending and the can't-load state has not been entered.
        if (IsNowLoading && !IsCantLoadVideo)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= ADS_LOAD_TIME_OUT)
            {
                // The timer restarts from zero and loading stops, so OnCantLoadAds fires once per
                // load attempt.
                timeElapsed = 0f;
                IsCantLoadVideo = true;
                IsNowLoading = false;
                OnCantLoadAds?.Invoke();
            }
        }
    }
    //Click Reward Button
    public void RewordedForCantLoadAds()
    {
        this.RewordObj = new Valsara.Mediation.ValsaraReward();
        // The fallback reward is fixed: type "Reward" with an amount of 1.
        this.RewordObj.Type = "Reward";
        this.RewordObj.Amount = 1;
        //報酬を受け取る処理を実行

        this.OnAdRewarded?.Invoke(this.RewordObj);

        this.RewordCallBack?.Invoke(this.RewordObj);

        //報酬のオブジェクトをクリア
        OnAdClosed();
        this.RewordObj = null;
        // Ends the flow and calls LoadAd, which arms a new twenty-second wait.
        CancelCantLoadAds();
    }

    //広告読み込み処理開始
    public void StartLoadingForCantLoadAds()
    {
        StartLoading();
    }

    //広告読み込み処理終了
    public void EndLoadingForCantLoadAds()
    {
        EndLoading();
    }


    public void CancelCantLoadAds()
    {
        IsCantLoadVideo = false;
        IsNowLoading = false;
        timeElapsed = 0f;
        // LoadAd sets IsNowLoading again, so the can't-load cycle repeats after each cancel.
        LoadAd();
    }
}
