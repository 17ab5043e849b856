/*
 * Exercises the feedback form opened from the menu scene: what a send posts to the Slack web API,
 * how logged errors go with it as a file, resending after a failure, screenshots, and several
 * smaller menu features. OpenForm starts the menu scene and opens the form. Send picks a category,
 * types the message, clicks send and advances half a second so the request can complete. OnLog
 * collects every log line, and the requests SlackStandIn received are checked in arrival order.
 * The Rules region calls Feedbacker and GarriRixppNameLocalize directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    public class FeedbackTests : SceneTest
    {
        private readonly List<string> logs = new List<string>();

        public FeedbackTests() => Application.logMessageReceived += OnLog;

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type) => logs.Add(condition);

        /// <summary>
        /// The form's root path comes from the live Feedbacker object's name, so it works only once
        /// a scene holding a Feedbacker has started.
        /// </summary>
        private static string Form => Object.FindObjectOfType<Feedbacker>().name + "/Parent";
        private static string Content => Form + "/Content";
        private static T Get<T>(string path) where T : Component => StandInLoop.Find(path).GetComponent<T>();
        /// <summary>
        /// A chat post carries its report in "text" and a file upload carries it in
        /// "initial_comment", which is read when "text" is absent; if both are missing the indexer
        /// throws.
        /// </summary>
        private static string Report(StandInRequest r) => r.Fields.TryGetValue("text", out var t) ? t : r.Fields["initial_comment"];

        private void OpenForm()
        {
            Start("menu");
            Assert.True(Commands.Click("Canvas/Menu/FeedbackBtn"));
            Assert.True(StandInLoop.Find(Form).activeInHierarchy);
        }

        /// <summary>
        /// category is the dropdown index; the default 0 is also the value the form resets to after
        /// a successful send.
        /// </summary>
        private static void Send(string message, int category = 0)
        {
            Commands.Choose(Content + "/Dropdown", category);
            Commands.Type(Content + "/InputField", message);
            Commands.Click(Content + "/SendBtn");
            // Half a second of ticks lets the request go out and its reply arrive before anything
            // is asserted.
            Commands.Tick(0.5f);
        }

        /// <summary>
        /// Supplies a fixed extra line so that the handler's output can be found in a report.
        /// </summary>
        private sealed class Handler : IFeedbackerHandler
        {
            public string GetAddFeedbackMessage() => "coins: 42";
        }

        #region Through the menu scene

        [Fact]
        public void ReportReachesSlackAndCloseReportsTheSend()
        {
            OpenForm();
            Send("Items vanish", 1);

            // A report with no errors and no screenshot makes exactly one request, a chat post to
            // the feedback channel.
            var post = Assert.Single(SlackStandIn.Received);
            Assert.EndsWith("/api/chat.postMessage", post.Url);
            Assert.Equal("feedback", post.Fields["channel"]);
            Assert.NotEmpty(post.Fields["token"]);
            // The token sent must be non-empty and differ from the encrypted one in the setting
            // asset, so the form decrypts it before sending.
            Assert.NotEqual(Resources.Load<FeedbackerSetting>(Feedbacker.RESOURCES_SETTING_PATH).SlackTokenEncrypted, post.Fields["token"]);
            var text = post.Fields["text"];
            Assert.StartsWith("「ご意見・ご要望の報告」", text);
            // The header gives the product name with its identifier, the version, the current
            // scene and the save's user id, each on its own line, with the message under its
            // heading after them.
            Assert.Contains("Game Names : " + HostRunner.ProductName + " (" + HostRunner.Identifier + ")\nGameVersion : " + HostRunner.Version, text);
            Assert.Contains("Scene : menu", text);
            Assert.Contains("UserID : " + SaveManager.AppData.UserID + "\n", text);
            Assert.Contains("【メッセージ】\nItems vanish", text);

            // After a success the form shows the completion text and resets both the input field
            // and the dropdown.
            Assert.StartsWith("送信完了", Get<Text>(Form + "/Sending/LogTxt").text);
            Assert.Equal("", Get<InputField>(Content + "/InputField").text);
            Assert.Equal(0, Get<Dropdown>(Content + "/Dropdown").value);

            var closed = new List<bool>();
            System.Action<bool> onClose = closed.Add;
            // OnClose is static, so the handler is removed in finally even if the click assertion
            // fails.
            Feedbacker.OnClose += onClose;
            try { Assert.True(Commands.Click(Form + "/CloseBtn")); }
            finally { Feedbacker.OnClose -= onClose; }
            // Closing after a successful send reports true once and hides the form.
            Assert.Equal(new[] { true }, closed);
            Assert.False(StandInLoop.Find(Form).activeSelf);
        }

        [Fact]
        public void ErrorsSinceTheLastSendGoAsALogFile()
        {
            OpenForm();
            // Logged after the form opens, so it falls in the first send's error window: that send
            // makes two requests, the report and then the log file.
            Debug.LogError("Broken merge");
            Send("See log");

            Assert.Equal(2, SlackStandIn.Received.Count);
            var log = SlackStandIn.Received[1];
            Assert.EndsWith("/api/files.upload", log.Url);
            Assert.Equal("feedback", log.Fields["channels"]);
            Assert.Contains("[Error] Broken merge", log.Fields["content"]);

            // No error since the last send, so only the report goes and the count rises by one.
            Send("No new errors");
            Assert.Equal(3, SlackStandIn.Received.Count);

            // Errors logged on several threads at once are all kept.
            Application.logMessageReceived -= OnLog;
            // OnLog was detached above, so the worker threads never add to logs, a List with no
            // locking.
            var workers = Enumerable.Range(0, 4).Select(_ => new System.Threading.Thread(() =>
            {
                for (int i = 0; i < 50; i++) Debug.LogError("Worker error");
            })).ToList();
            workers.ForEach(w => w.Start());
            workers.ForEach(w => w.Join());
            Send("Threads");
            // 4 threads x 50 errors = 200 lines. The earlier sends made requests 0 to 2, so this
            // send's report is index 3 and its log file index 4.
            Assert.Equal(200, System.Text.RegularExpressions.Regex.Matches(SlackStandIn.Received[4].Fields["content"], @"\[Error\] Worker error").Count);

            // An error logged while a log file is on its way goes with the next report.
            Debug.LogError("Early error");
            // "Early error" goes with this send, giving report 5 and log file 6.
            Commands.Type(Content + "/InputField", "Late");
            Commands.Click(Content + "/SendBtn");
            // Ticks one frame at a time, at most 60, and stops as soon as the seventh request, the
            // log file, has arrived.
            for (int i = 0; i < 60 && SlackStandIn.Received.Count < 7; i++) Commands.Tick();
            Assert.Equal(7, SlackStandIn.Received.Count);
            // Logged just after that file left and before the next send; it must not be lost, so
            // the "After" send's file has to contain it.
            Debug.LogError("Late error");
            Commands.Tick(0.5f);
            Send("After");
            // Last() is the log file of the "After" send, which follows its report.
            Assert.Contains("[Error] Late error", SlackStandIn.Received.Last().Fields["content"]);
        }

        [Fact]
        public void BlankMessageSendsNothing()
        {
            OpenForm();
            // Whitespace-only text counts as blank: nothing is posted and the sending panel stays
            // hidden.
            Send("   ");
            Assert.Empty(SlackStandIn.Received);
            Assert.False(StandInLoop.Find(Form + "/Sending").activeSelf);
        }

        [Fact]
        public void FailedSendKeepsTheMessageForARetry()
        {
            OpenForm();
            // With the host unregistered the request cannot succeed.
            StandInWeb.Unregister(SlackStandIn.Host);
            Send("Retry me");
            // On failure the form shows the failure text, keeps the message in the field and shows
            // the close button again, so the user can resend.
            Assert.StartsWith("送信に失敗", Get<Text>(Form + "/Sending/LogTxt").text);
            Assert.Equal("Retry me", Get<InputField>(Content + "/InputField").text);
            Assert.True(StandInLoop.Find(Form + "/CloseBtn").activeSelf);

            // With the host back, send is clicked again without retyping, and the kept text is
            // posted once.
            SlackStandIn.Start();
            Assert.True(Commands.Click(Content + "/SendBtn"));
            Commands.Tick(0.5f);
            // Report reads either field, so the check does not depend on whether this send went as
            // a post or an upload.
            Assert.Contains("Retry me", Report(Assert.Single(SlackStandIn.Received)));
        }

        [Fact]
        public void ScreenshotTravelsWithTheNextSend()
        {
            OpenForm();
            // Opening the screenshot view hides the form content until the shot is taken.
            Assert.True(Commands.Click(Content + "/ShowScreenShotBtn"));
            Assert.False(StandInLoop.Find(Content).activeSelf);
            Assert.True(Commands.Click(Form + "/ScreenshotBtn"));
            // One tick for the capture, after which the content returns with a 540 x 960
            // thumbnail.
            Commands.Tick();
            Assert.True(StandInLoop.Find(Content).activeSelf);
            var icon = Get<Image>(Content + "/ScreenShotIcon").sprite;
            Assert.Equal((540, 960), (icon.texture.width, icon.texture.height));

            // With a screenshot the report goes as a single files.upload request, its text in
            // initial_comment and the image starting with the PNG signature; the icon is cleared
            // afterwards so the next send goes without it.
            Send("With picture");
            var upload = Assert.Single(SlackStandIn.Received);
            Assert.EndsWith("/api/files.upload", upload.Url);
            Assert.Contains("With picture", upload.Fields["initial_comment"]);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, upload.Files["file"].Data.Take(4));
            Assert.Null(Get<Image>(Content + "/ScreenShotIcon").sprite);
        }

        [Fact]
        public void AnalyticsLogTheirEvents()
        {
            // A new player's progress data starts with a level-up (the screen builds it).
            Start("dialogs");
            // Discovering item 5, the two tutorial calls and a share each log an Analytics line;
            // lines are matched by prefix since they may carry more text.
            SaveManager.GameData.ProgressData.AddDiscoveredItemById(5);
            GarriRixnalytics.TutorialStart();
            GarriRixnalytics.TutorialComplete();
            GarriRixnalytics.ShareGame();
            foreach (var e in new[] { "LevelUp 1", "AchievementUnlocked Item_5", "TutorialStart", "TutorialComplete", "SocialShare" })
            {
                Assert.Contains(logs, l => l.StartsWith("[Analytics] " + e));
            }
        }

        [Fact]
        public void OtherAppsShowTheirSpritesOpenTheirPagesAndShuffle()
        {
            Start("menu");
            // A short tick lets the other-apps dialog fill its four images in their default order.
            Commands.Tick(0.1f);
            string Shown() => string.Join(",", Enumerable.Range(1, 4).Select(i => Get<Image>("Canvas/GarriRixppsDialog/App" + i).sprite.name));
            Assert.Equal("App1,App2,App3,App4", Shown());

            // Clicking an app image opens its store page, seen through the OpenURL log line.
            Assert.True(Commands.Click("Canvas/GarriRixppsDialog/App2"));
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.valsara.app2", logs);

            // The first reopening keeps the order and later ones shuffle it; up to 20 more clicks
            // are made until the order changes, so a shuffle that happens to repeat the order
            // cannot fail the check.
            Assert.True(Commands.Click("Canvas/Menu/OtherAppsBtn"));
            Assert.Equal("App1,App2,App3,App4", Shown());
            for (int i = 0; i < 20 && Shown() == "App1,App2,App3,App4"; i++) Commands.Click("Canvas/Menu/OtherAppsBtn");
            Assert.NotEqual("App1,App2,App3,App4", Shown());
        }

        [Fact]
        public void LinksOpenTheirPages()
        {
            Start("menu");
            Assert.True(Commands.Click("Canvas/Menu/Game1Btn"));
            Assert.True(Commands.Click("Canvas/Menu/Game2Btn"));
            // Both buttons open their URLs, and the log lines must follow the click order.
            Assert.Equal(new[] { "OpenURL: http://www.pujia8.com/library/11813/", "OpenURL: http://www.pujia8.com/library/11815/" },
                logs.Where(l => l.StartsWith("OpenURL")));
        }

        [Fact]
        public void AppNameIsKnownOnlyInItsLanguages()
        {
            Start("menu");
            // SetLanguage changes the language the app reads: Korean has an app name entry and
            // Unknown does not.
            StandInLoop.SetLanguage(SystemLanguage.Korean);
            Assert.True(GarriRixppNameLocalize.HasLanguage());
            StandInLoop.SetLanguage(SystemLanguage.Unknown);
            Assert.False(GarriRixppNameLocalize.HasLanguage());
        }

        #endregion

        #region Rules

        [Fact]
        public void HandlerIsAddedOnceAndRemoved()
        {
            OpenForm();
            var handler = new Handler();
            // Adding the same handler twice keeps one registration, so its line appears once and
            // feedbackerHandlers holds a single entry.
            Feedbacker.AddHandler(handler);
            Feedbacker.AddHandler(handler);
            Send("First");
            Assert.Contains("【追加メッセージ】\ncoins: 42\n", Report(SlackStandIn.Received[0]));
            Assert.Single(Object.FindObjectOfType<Feedbacker>().feedbackerHandlers);

            // After removal the next report carries no extra line.
            Feedbacker.RemoveHandler(handler);
            Send("Second");
            Assert.DoesNotContain("coins: 42", Report(SlackStandIn.Received[1]));
        }

        [Fact]
        public void AppNameLocalizeRetriesWhileItsAssetIsMissing()
        {
            var asset = Path.Combine(StandInAssets.ResourcesRoot, "GarriRixppName", "LocalizeData.asset");
            var aside = asset + ".aside";
            // A fresh app process: nothing loaded yet (the class keeps a loaded asset in a static).
            typeof(GarriRixppNameLocalize).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Moved aside so the load finds nothing; with no data the language check gives false.
            File.Move(asset, aside);
            try
            {
                Assert.False(GarriRixppNameLocalize.HasLanguage());
            }
            finally
            {
                // Restored in finally so other tests find the asset. The failed load must not
                // stick, so the next call loads the asset and gives true.
                File.Move(aside, asset);
            }
            Assert.True(GarriRixppNameLocalize.HasLanguage());
        }

        #endregion
    }
}
