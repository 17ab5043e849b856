using UnityEngine;
using Valsara.Mediation.Common;

namespace Valsara.Mediation
{
    /// <summary>
    /// Entry point to the ad clients. The first Initialize creates one object that survives scene
    /// loads and holds every client; later calls change nothing while that object lives.
    /// </summary>
    public static class ValsaraMediation
    {
        public static IBannerClient Banner { get; private set; }
        public static IInterstitialClient Interstitial { get; private set; }
        public static IRewardBasedVideoAdClient RewardBasedVideo { get; private set; }
        public static INativeAdClient NativeAds1 { get; private set; }
        public static INativeAdClient NativeAds2 { get; private set; }

        private static GameObject clientsObject;

        /// <summary>
        /// Creates the clients, runs the initializer, then each client's OnInitialized.
        /// </summary>
        public static void Initialize()
        {
            if (clientsObject != null)
            {
                return;
            }
            clientsObject = new GameObject(nameof(ValsaraMediation));
            Object.DontDestroyOnLoad(clientsObject);

            var initializer = clientsObject.AddComponent<SampleInitializerClient>();
            Banner = clientsObject.AddComponent<StandInBannerClient>();
            Interstitial = clientsObject.AddComponent<SampleInterstitialClient>();
            RewardBasedVideo = clientsObject.AddComponent<SampleRewardBasedVideoClient>();
            NativeAds1 = AddNativeClient(ValsaraNativeAdsType.TYPE_1);
            NativeAds2 = AddNativeClient(ValsaraNativeAdsType.TYPE_2);

            initializer.Initialize(() =>
            {
                Banner.OnInitialized();
                Interstitial.OnInitialized();
                RewardBasedVideo.OnInitialized();
            });
        }

        private static INativeAdClient AddNativeClient(ValsaraNativeAdsType type)
        {
            var client = clientsObject.AddComponent<StandInNativeAdClient>();
            client.Type = type;
            return client;
        }
    }
}
