/*
 * Checks the ad buttons of the mediation scene and the loader callbacks of
 * SampleInterstitialClient. The scene tests click a button under Screen and read its label, the
 * Status text or the panel it fills, while OnLog collects log lines for the native-ad close check.
 * The video test advances time to see when the fallback fires, then follows a reward through it.
 * The last test creates the client directly, without a scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Host;
using Valsara.Mediation;
using Xunit;

namespace Valsara.Tests
{
    public class MediationTests : SceneTest
    {
        private const string Screen = "Canvas/TestValsaraMediation/";
        private readonly List<string> logs = new List<string>();

        public MediationTests() => Application.logMessageReceived += OnLog;

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type) => logs.Add(condition);

        private static string Label(string button) => StandInLoop.Find(Screen + button + "/Text").GetComponent<Text>().text;

        private static bool Interactable(string button) => StandInLoop.Find(Screen + button).GetComponent<Button>().interactable;

        #region Through the mediation scene

        [Fact]
        public void BannerLoadsThenClicksShowAndHideIt()
        {
            Start("mediation");
            // The banner view starts hidden, and each click toggles both the view and the label
            // between show and hide.
            Assert.Equal("ShowBanner", Label("Banner"));
            var banner = StandInLoop.Find("ValsaraMediation/BannerView");
            Assert.False(banner.activeSelf);

            Assert.True(Commands.Click(Screen + "Banner"));
            Assert.Equal("HideBanner", Label("Banner"));
            Assert.True(banner.activeSelf);
            // While the banner is shown, Commands.Show of the mediation root includes its text.
            Assert.Contains("Banner Ad", Commands.Show("ValsaraMediation"));

            Assert.True(Commands.Click(Screen + "Banner"));
            Assert.Equal("ShowBanner", Label("Banner"));
            Assert.False(banner.activeSelf);
        }

        [Fact]
        public void VideoThatCannotLoadTurnsToTheFallbackAfterTwentySeconds()
        {
            Start("mediation");
            var video = ValsaraMediation.RewardBasedVideo;
            // The video object is cast to the fallback interface to reach its event and reward
            // call.
            var fallback = (Valsara.Mediation.Common.ICantLoadAdsDelegate)video;
            int cant = 0, opened = 0;
            fallback.OnCantLoadAds += () => cant++;
            video.OnAdOpening += () => opened++;
            // No ad loads, so OnCantLoadAds fires once 20 s have passed: not at 19 s, once by 20.5
            // s.
            Commands.Tick(19f);
            Assert.Equal(0, cant);
            Commands.Tick(1.5f);
            Assert.Equal(1, cant);

            ValsaraReward reward = null;
            // Showing after the failure still raises OnAdOpening, and RewordedForCantLoadAds then
            // hands a reward of type Reward to the callback.
            video.ShowRewardBasedVideoAd(r => reward = r);
            Assert.Equal(1, opened);
            fallback.RewordedForCantLoadAds();
            Assert.Equal("Reward", reward.Type);
        }

        [Theory]
        [InlineData("Inter", "ShowInterAds")]
        [InlineData("Video", "ShowVideoAds")]
        public void SampleClientLoadsButHasNoAdToShow(string button, string label)
        {
            Start("mediation");
            Assert.Equal(label, Label(button));
            Assert.True(Interactable(button));
            // Roots are counted before the click: the sample client loads but shows nothing, so
            // the label, the empty status and the root count stay the same.
            int roots = StandInLoop.SceneRoots().Count();

            Assert.True(Commands.Click(Screen + button));
            Assert.Equal(label, Label(button));
            Assert.Equal("", StandInLoop.Find(Screen + "Status").GetComponent<Text>().text);
            Assert.Equal(roots, StandInLoop.SceneRoots().Count());
        }

        [Theory]
        [InlineData("Native1", "NativePanel1", "TYPE_1")]
        [InlineData("Native2", "NativePanel2", "TYPE_2")]
        public void NativeAdFillsItsPanelAndCloseHidesIt(string button, string panel, string type)
        {
            Start("mediation");
            var wrap = StandInLoop.Find(Screen + panel);
            Assert.False(wrap.activeSelf);

            // Each native button shows its panel, filled with an ad of its type: an icon, a
            // headline naming the type and an Install action.
            Assert.True(Commands.Click(Screen + button));
            Assert.True(wrap.activeSelf);
            var ad = Screen + panel + "/NativeAd_" + type;
            Assert.NotNull(StandInLoop.Find(ad + "/Icon").GetComponent<Image>());
            Assert.Equal("Native Ad " + type, StandInLoop.Find(ad + "/Headline").GetComponent<Text>().text);
            Assert.Equal("Install", StandInLoop.Find(ad + "/CallToAction").GetComponent<Text>().text);

            // Cleared so that only the close click's log is checked, and it names the ad object.
            logs.Clear();
            Assert.True(Commands.Click(Screen + panel + "/CloseBtn"));
            Assert.False(wrap.activeSelf);
            Assert.Contains(logs, l => l.Contains("NativeAd_" + type));
        }

        #endregion

        #region Rules

        [Fact]
        public void EveryAddedLoaderRunsAndRemovedOnesDoNot()
        {
            var calls = new List<string>();
            // Each loader records its start and its end in calls.
            LoadingExecutorActions Loader(string name) => new LoadingExecutorActions
            {
                StartLoading = () => calls.Add(name + " start"),
                EndLoading = () => calls.Add(name + " end"),
            };
            var client = new GameObject("client").AddComponent<SampleInterstitialClient>();
            LoadingExecutorActions a = Loader("a"), b = Loader("b"), c = Loader("c");
            client.AddLoader(a);
            client.AddLoader(b);
            client.AddLoader(c);
            client.RemoveLoader(b);

            // The loaders run in the order added, b skipped: every start first, then every end.
            client.LoadAd();
            Assert.Equal(new[] { "a start", "c start", "a end", "c end" }, calls);
        }

        #endregion
    }
}
