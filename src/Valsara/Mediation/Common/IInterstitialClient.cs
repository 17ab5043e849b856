/*
 * Interstitial ad client contract: lifecycle events, load and IsLoaded checks, and
 * LoadingExecutorActions registration through AddLoader and RemoveLoader.
 */
using System;

namespace Valsara.Mediation.Common
{
    public interface IInterstitialClient
    {
        event Action OnAdLoaded;
        event Action OnAdFailedToLoad;
        event Action OnAdOpening;
        event Action OnAdClosed;
        void AddLoader(LoadingExecutorActions actions);
        void RemoveLoader(LoadingExecutorActions actions);
        void OnInitialized();
        void LoadAd();
        bool IsLoaded();
        /// <summary>
        /// callBack defaults to null, so callers may leave it out.
        /// </summary>
        void ShowInterstitial(Action callBack = null);
    }
}
