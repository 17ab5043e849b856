/*
 * Implements ICantLoadAds as a MonoBehaviour with a ten-second load time-out constant and flags
 * and a timer for loading state, but SetAd, Update and the private handlers contain no statements.
 */
using UnityEngine;
using Valsara.Mediation.Common;

public class AdmobCantShowVideoClient : MonoBehaviour, ICantLoadAds
{
    public static readonly float ADS_LOAD_TIME_OUT = 10f;
    private ICantLoadAdsDelegate Ad;

    private bool IsStartLoadOtherAd = false;

    private float timeElapsed = 0f;

    private bool IsNowLoading = false;

    public void SetAd(ICantLoadAdsDelegate ad)
    {

    }

    private void OnStartAds()
    {

    }

    private void OnCancelLoadAds()
    {

    }

    private void OnAdStarted()
    {

    }

    private void Update()
    {

    }
}
