using System;

namespace Valsara.Mediation.Common
{
    public interface IRewardBasedVideoAdClient
    {
        event Action OnAdLoaded;
        event Action OnAdFailedToLoad;
        event Action OnAdOpening;
        event Action OnAdStarted;
        event Action<ValsaraReward> OnAdRewarded;
        event Action OnAdClosed;
        void AddLoader(LoadingExecutorActions actions);
        void RemoveLoader(LoadingExecutorActions actions);
        void OnInitialized();
        void LoadAd();
        bool IsLoaded();
        /// <summary>
        /// Unlike ShowInterstitial, this callback has no default and takes a ValsaraReward
        /// argument.
        /// </summary>
        void ShowRewardBasedVideoAd(Action<ValsaraReward> callBack);
    }
}
