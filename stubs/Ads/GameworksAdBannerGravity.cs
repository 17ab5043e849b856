// Stand-in for GameworksSDK.GameworksAdBannerGravity (the ad SDK's banner position). The project
// only names it as a parameter type of IGameworksAdTemplate.SetBannerLayout; no value is used.
namespace GameworksSDK
{
    public enum GameworksAdBannerGravity
    {
    }
}
