// Stand-in for an ad network's banner client behind Valsara.Mediation.Common.IBannerClient (the
// project ships none). Plain: every load succeeds at once; the banner is a placeholder object.
using System;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Mediation.Common;

/// <summary>
/// Banner client whose LoadAd always succeeds. ShowBannerView and HideBannerView activate and
/// deactivate a placeholder banner (an overlay image with the text "Banner Ad") under this object.
/// </summary>
public sealed class StandInBannerClient : MonoBehaviour, IBannerClient
{
    public event Action OnAdLoaded = delegate { };
    public event Action OnAdFailedToLoad = delegate { };
    public event Action OnAdOpening = delegate { };
    public event Action OnAdClosed = delegate { };

    private GameObject bannerView;

    public void OnInitialized()
    {
    }

    public void LoadAd()
    {
        if (bannerView == null)
        {
            bannerView = new GameObject("BannerView", typeof(RectTransform));
            bannerView.transform.SetParent(transform, false);
            bannerView.AddComponent<Canvas>();
            bannerView.AddComponent<Image>();
            var label = new GameObject("Text", typeof(RectTransform));
            label.transform.SetParent(bannerView.transform, false);
            label.AddComponent<Text>().text = "Banner Ad";
            bannerView.SetActive(false);
        }
        OnAdLoaded();
    }

    public void ShowBannerView()
    {
        if (bannerView != null)
        {
            bannerView.SetActive(true);
        }
    }

    public void HideBannerView()
    {
        if (bannerView != null)
        {
            bannerView.SetActive(false);
        }
    }

    public void DestroyBannerView()
    {
        if (bannerView != null)
        {
            Destroy(bannerView);
            bannerView = null;
        }
    }
}
