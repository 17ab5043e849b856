/*
 * Contract for receiving an ICantLoadAdsDelegate through its single SetAd method.
 */
namespace Valsara.Mediation.Common
{
    public interface ICantLoadAds
    {
        void SetAd(ICantLoadAdsDelegate ad);
    }
}
