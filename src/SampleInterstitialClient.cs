/*
 * A placeholder interstitial client. Because IsLoaded is always false, LoadAd marks loading
 * started and ended and raises both the loaded and failed events in one call.
 */
using System;
using UnityEngine;

using Valsara.Mediation.Common;
public sealed class SampleInterstitialClient : NeedLoadingAdsBase, IInterstitialClient
{
    public event Action OnAdLoaded = delegate { };
    public event Action OnAdFailedToLoad = delegate { };
    public event Action OnAdOpening = delegate { };
    public event Action OnAdClosed = delegate { };

    public void OnInitialized()
    {
    }

    public void LoadAd()
    {
        if (!IsLoaded())
        {
            StartLoading();
            EndLoading();
            OnAdLoaded();
            OnAdFailedToLoad();
        }
        else
        {
            EndLoading();
        }
    }

    public override bool IsLoaded()
    {
        return false;
    }

    public void ShowInterstitial(Action callBack = null)
    {
        // Opening, the callback and closing all happen synchronously, in that order.
        OnAdOpening();
        callBack?.Invoke();
        OnAdClosed();
    }
}
