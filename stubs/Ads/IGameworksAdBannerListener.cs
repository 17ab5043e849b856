// Stand-in for GameworksSDK.IGameworksAdBannerListener (the ad SDK's banner callbacks). The project
// only names it as a parameter type of IGameworksAdTemplate.SetBannerListener; no member is used.
namespace GameworksSDK
{
    public interface IGameworksAdBannerListener
    {
    }
}
