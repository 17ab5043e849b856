/*
 * Native ad client contract; its failure event carries a string, and LoadObj receives a parent
 * GameObject.
 */
using System;
using UnityEngine;

namespace Valsara.Mediation.Common
{
    public interface INativeAdClient
    {
        event Action OnNativeAdLoaded;
        event Action<string> OnAdFailedToLoad;
        bool IsLoaded();
        ValsaraNativeAdsType AdsType();
        void LoadAd();
        void LoadObj(GameObject Parent);
    }
}
