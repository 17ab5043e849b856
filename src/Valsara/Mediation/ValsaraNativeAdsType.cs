/*
 * Two native ad type values, returned by INativeAdClient.AdsType.
 */
namespace Valsara.Mediation
{
    public enum ValsaraNativeAdsType
    {
        TYPE_1,
        TYPE_2,
    }
}
