/*
 * Awake initializes ValsaraMediation, then binds each ad format to a button looked up by BtnType
 * index in Btns and starts loading it. The banner and native formats react to loaded or failed
 * events, while interstitial and video register LoadingExecutorActions that disable the button
 * during a load and re-enable it with a Show label. Clicks then toggle the banner, show a loaded
 * interstitial or video, or fill and open a native panel. Btns must list buttons in BtnType order:
 * Banner, Inter, Video, Native1, Native2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Mediation;

/// <summary>
/// Test screen that wires each ad format of ValsaraMediation to one button, with failures and
/// rewards shown in the status text.
/// </summary>
public class TestValsaraMediation : MonoBehaviour {

    /// <summary>
    /// Pairs a button with its label so handlers can change both the state and the caption.
    /// </summary>
    [Serializable]
    public class BtnState {
        public Button Btn;
        public Text Txt;
    }

    /// <summary>
    /// Indexed by the BtnType value, so it needs at least five entries or GetBtn throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField] private BtnState[] Btns;

    [SerializeField] private Text StatusTxt;

    [SerializeField] private GameObject NativeObjPanelWrap;
    [SerializeField] private Button NativeCloseBtn;
    [SerializeField] private GameObject NativeObjPanelWrap2;
    [SerializeField] private Button NativeCloseBtn2;

    enum BtnType
    {
        Banner, Inter, Video, Native1, Native2
    }

    /// <summary>
    /// Starts false, so the first banner click shows the banner.
    /// </summary>
    private bool IsBannerActive;

    private LoadingExecutorActions InterstitialLoading;
    private LoadingExecutorActions VideoLoading;

    void Awake()
    {
        ValsaraMediation.Initialize();

        // バナー
        {
            var btn = GetBtn(BtnType.Banner);
            btn.Btn.onClick.AddListener(ClicBannerBtn);
            // The banner button stays disabled until OnAdLoaded fires.
            btn.Btn.interactable = false;
            btn.Txt.text = "LoadBanner";
            // The handler is attached before LoadAd below, so a load that completes during that
            // call still enables the button.
            ValsaraMediation.Banner.OnAdLoaded += () =>
            {
                btn.Btn.interactable = true;
                btn.Txt.text = "ShowBanner";
            };

        }
        ValsaraMediation.Banner.LoadAd();

        // Interステ
        {
            var btn = GetBtn(BtnType.Inter);
            btn.Btn.onClick.AddListener(ClicInterBtn);
            // StartLoading shows a Load label and disables the button. EndLoading restores a Show
            // label and enables it.
            InterstitialLoading = new LoadingExecutorActions()
            {
                StartLoading = () =>
                {
                    btn.Txt.text = "LoadInterAds";
                    btn.Btn.interactable = false;
                },
                EndLoading = () =>
                {
                    btn.Txt.text = "ShowInterAds";
                    btn.Btn.interactable = true;
                }
            };
            // The loader is added before LoadAd, so its hooks also cover this first load.
            ValsaraMediation.Interstitial.AddLoader(InterstitialLoading);
            ValsaraMediation.Interstitial.LoadAd();
        }

        // Video
        {
            var btn = GetBtn(BtnType.Video);
            btn.Btn.onClick.AddListener(ClicVideoBtn);
            VideoLoading = new LoadingExecutorActions()
            {
                StartLoading = () =>
                {
                    btn.Txt.text = "LoadVideoAds";
                    btn.Btn.interactable = false;
                },
                EndLoading = () =>
                {
                    btn.Txt.text = "ShowVideoAds";
                    btn.Btn.interactable = true;
                },
            };
            ValsaraMediation.RewardBasedVideo.AddLoader(VideoLoading);
            // Same ordering as the interstitial: the loader is registered before the first load
            // starts.
            ValsaraMediation.RewardBasedVideo.LoadAd();
        }

        // NativeAds1
        {
            var btn = GetBtn(BtnType.Native1);
            // Fills the wrap panel with the native ad content first, then makes the panel visible.
            btn.Btn.onClick.AddListener(() =>
            {
                ValsaraMediation.NativeAds1.LoadObj(NativeObjPanelWrap);
                NativeObjPanelWrap.SetActive(true);
            });
            ValsaraMediation.NativeAds1.OnNativeAdLoaded += () =>
            {

            };
            // A load failure message replaces the status text.
            ValsaraMediation.NativeAds1.OnAdFailedToLoad += (stg) =>
            {
                ShowStatus(stg);
            };
            ValsaraMediation.NativeAds1.LoadAd();

            // Closing hides the panel and logs each child object left under it to the console.
            NativeCloseBtn.onClick.AddListener(() =>
            {
                NativeObjPanelWrap.gameObject.SetActive(false);
                foreach (Transform c in NativeObjPanelWrap.transform)
                {
                    Debug.Log(c.gameObject);
                }
            });
        }

        // NativeAds2
        {
            var btn = GetBtn(BtnType.Native2);
            btn.Btn.onClick.AddListener(() =>
            {
                ValsaraMediation.NativeAds2.LoadObj(NativeObjPanelWrap2);
                NativeObjPanelWrap2.SetActive(true);
            });
            ValsaraMediation.NativeAds2.OnNativeAdLoaded += () =>
            {

            };
            ValsaraMediation.NativeAds2.OnAdFailedToLoad += (stg) =>
            {
                ShowStatus(stg);
            };
            ValsaraMediation.NativeAds2.LoadAd();

            NativeCloseBtn2.onClick.AddListener(() =>
            {
                NativeObjPanelWrap2.gameObject.SetActive(false);
                foreach (Transform c in NativeObjPanelWrap2.transform)
                {
                    Debug.Log(c.gameObject);
                }
            });
        }
    }

    private void ClicBannerBtn()
    {
        // The flag is flipped first, so its new value picks show or hide and the label names the
        // next action.
        IsBannerActive = !IsBannerActive;
        var btn = GetBtn(BtnType.Banner);
        if (IsBannerActive)
        {
            ValsaraMediation.Banner.ShowBannerView();
            btn.Txt.text = "HideBanner";
        }
        else
        {
            ValsaraMediation.Banner.HideBannerView();
            btn.Txt.text = "ShowBanner";
        }
    }

    private void ClicInterBtn()
    {
        // A click does nothing unless an interstitial is loaded.
        if(ValsaraMediation.Interstitial.IsLoaded())
        {
            ValsaraMediation.Interstitial.ShowInterstitial(null);
        }
    }

    private void ClicVideoBtn()
    {
        if (ValsaraMediation.RewardBasedVideo.IsLoaded())
        {
            ValsaraMediation.RewardBasedVideo.ShowRewardBasedVideoAd(reword =>
            {
                // A null reward is reported as "NotFinished 1"; otherwise the reward's Type is
                // shown with "Reworded1".
                if (reword != null)
                {
                    ShowStatus(reword.Type + " / Reworded1");
                }
                else
                {
                    ShowStatus("NotFinished 1");
                }
            });
        }
    }

    /// <summary>
    /// Same flow as ClicVideoBtn, with status messages tagged 2 instead of 1.
    /// </summary>
    private void ClicVideoBtn2()
    {
        if (ValsaraMediation.RewardBasedVideo.IsLoaded())
        {
            ValsaraMediation.RewardBasedVideo.ShowRewardBasedVideoAd(reword =>
            {
                if (reword != null)
                {
                    ShowStatus(reword.Type + " / Reworded2");
                }
                else
                {
                    ShowStatus("NotFinished 2");
                }
            });
        }
    }

    private BtnState GetBtn(BtnType type)
    {
        // The enum value is used directly as the array index, so Banner is element 0 and Native2
        // element 4.
        return Btns[(int) type];
    }

    private void ShowStatus(string msg)
    {
        // Each message replaces the previous one; only the latest is visible.
        StatusTxt.text = msg;
    }
}
