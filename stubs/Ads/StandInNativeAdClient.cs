// Stand-in for an ad network's native-ad client behind Valsara.Mediation.Common.INativeAdClient
// (the project ships none). Plain: every load succeeds at once; the ad is a placeholder object.
using System;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Mediation;
using Valsara.Mediation.Common;

/// <summary>
/// Native-ad client of one layout type. LoadObj puts a placeholder ad (icon, headline, call to
/// action) under the given parent; a later LoadObj moves the same ad to its parent.
/// </summary>
public sealed class StandInNativeAdClient : MonoBehaviour, INativeAdClient
{
    public event Action OnNativeAdLoaded = delegate { };
    public event Action<string> OnAdFailedToLoad = delegate { };

    public ValsaraNativeAdsType Type;

    private bool isLoaded;
    private GameObject adObject;

    public bool IsLoaded()
    {
        return isLoaded;
    }

    public ValsaraNativeAdsType AdsType()
    {
        return Type;
    }

    public void LoadAd()
    {
        isLoaded = true;
        OnNativeAdLoaded();
    }

    public void LoadObj(GameObject Parent)
    {
        if (!isLoaded)
        {
            OnAdFailedToLoad("NativeAd " + Type + " is not loaded");
            return;
        }
        if (adObject == null)
        {
            adObject = CreateUI("NativeAd_" + Type, null, 0);
            adObject.AddComponent<Image>();
            CreateUI("Icon", adObject, 1).AddComponent<Image>();
            CreateUI("Headline", adObject, 0).AddComponent<Text>().text = "Native Ad " + Type;
            CreateUI("CallToAction", adObject, -1).AddComponent<Text>().text = "Install";
        }
        adObject.transform.SetParent(Parent.transform, false);
    }

    private static GameObject CreateUI(string name, GameObject parent, float y)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(0, y, 0);
        return go;
    }
}
