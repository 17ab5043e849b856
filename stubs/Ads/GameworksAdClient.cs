// Stand-in for the Gameworks ad network's implementation of the project's IGameworksAdTemplate.
// Plain: a rewarded video is always available and is always reported watched, at once; banners
// and interstitials are only logged.
using System;
using com.norriria.gameworks;
using UnityEngine;

namespace GameworksSDK
{
    /// <summary>
    /// Logs what it would show ("[Gameworks] ..."). ShowRewardAd calls the success callback.
    /// </summary>
    public sealed class GameworksAdClient : IGameworksAdTemplate
    {
        public void Init() => Log("Init");

        public void SetBannerListener(IGameworksAdBannerListener adBannerListener) { }

        public void SetBannerLayout(GameworksAdBannerGravity gravity, int width, int height) =>
            Log($"SetBannerLayout {gravity} {width}x{height}");

        public void RequestBanner() => Log("RequestBanner");

        public void RequestInterstitial() => Log("RequestInterstitial");

        public void RequestReward() => Log("RequestReward");

        public bool IsVideoAdAvaliable() => true;

        public void ShowRewardAd(Action successCallback, Action failCallback)
        {
            Log("ShowRewardAd: rewarded video shown and watched");
            successCallback?.Invoke();
        }

        public void ShowBanner() => Log("ShowBanner");

        public void HideBanner() => Log("HideBanner");

        private static void Log(string message) => Debug.Log("[Gameworks] " + message);
    }
}
