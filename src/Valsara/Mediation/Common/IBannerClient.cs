/*
 * Banner ad client contract: four parameterless lifecycle events, an OnInitialized hook, and load,
 * show, hide and destroy calls.
 */
using System;

namespace Valsara.Mediation.Common
{
    public interface IBannerClient
    {
        event Action OnAdLoaded;
        event Action OnAdFailedToLoad;
        event Action OnAdOpening;
        event Action OnAdClosed;
        void OnInitialized();
        void LoadAd();
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }
}
