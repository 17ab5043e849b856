/*
 * Drives the dialogs scene with Commands.Click and checks each dialog's text, how it closes and
 * the messages it logs. The constructor attaches OnLog to Application.logMessageReceived before
 * Start, so lines logged while the scene starts are kept too. Dispose detaches it before
 * base.Dispose. Dialogs are looked up by hierarchy path: SCREEN prefixes the buttons that open
 * them, and a dialog counts as open only while its Canvas child can be found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>The six dialogs, opened by the buttons of the <c>dialogs</c> scene and closed by their own buttons.</summary>
    public class DialogTests : SceneTest
    {
        /// <summary>
        /// Hierarchy prefix of the opening buttons; the trailing slash lets a button name be
        /// appended directly.
        /// </summary>
        private const string SCREEN = "Canvas/ResourcesLoadDialogTest/";
        /// <summary>
        /// Every log message of this instance, in arrival order; the close and reward messages are
        /// matched against it.
        /// </summary>
        private readonly List<string> logs = new List<string>();

        public DialogTests()
        {
            // Attached before Start so that lines logged during scene start are caught as well.
            Application.logMessageReceived += OnLog;
            Start("dialogs");
        }

        public override void Dispose()
        {
            // Detaching keeps later tests' messages out of this disposed instance's list.
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type) => logs.Add(condition);

        /// <summary>
        /// Calls GetComponent straight on the result of Find, so it is used only on paths expected
        /// to exist; IsOpen shows that Find gives null for a missing path.
        /// </summary>
        private static string TextAt(string path) => StandInLoop.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Open means found under Canvas; the close checks expect Find to give null once the dialog
        /// has closed.
        /// </summary>
        private static bool IsOpen(string dialog) => StandInLoop.Find("Canvas/" + dialog) != null;

        [Fact]
        public void NewItemShowsTheNextItemOnEachClick()
        {
            // The dialog's item id follows the loop, so round 2 must show "No.2" and a sprite
            // named "2", and each OK must remove the dialog.
            for (int id = 1; id <= 3; id++)
            {
                Assert.True(Commands.Click(SCREEN + "NewItem"));
                Assert.Equal("No." + id, TextAt("Canvas/NewItemDialog/ItemId"));
                Assert.Equal(id.ToString(), StandInLoop.Find("Canvas/NewItemDialog/ItemImage").GetComponent<Image>().sprite.name);
                Assert.True(Commands.Click("Canvas/NewItemDialog/OkButton"));
                Assert.False(IsOpen("NewItemDialog"));
            }
            // Each OK click logs the close message once, so three rounds give exactly three
            // entries.
            Assert.Equal(3, logs.FindAll(l => l == "NewItemDialog Closed").Count);
        }

        [Fact]
        public void WelcomeGrantsItsCoins()
        {
            Commands.Click(SCREEN + "WelcomeGame");
            // The welcome dialog shows 1000000 coins as 1.00M, and OK logs the same raw amount as
            // granted.
            Assert.Equal("1.00M", TextAt("Canvas/WelcomeGameDialog/Coin"));
            Commands.Click("Canvas/WelcomeGameDialog/OkButton");
            Assert.Contains("GetCoin: 1000000", logs);
            Assert.False(IsOpen("WelcomeGameDialog"));
        }

        [Fact]
        public void LevelUpShowsCoinsOrTheReleasedSlot()
        {
            // Both level-up buttons open the same LevelUpDialog path but log different close
            // messages: coin first, then slot.
            Commands.Click(SCREEN + "LevelUpCoin");
            Assert.Equal("+1.00M", TextAt("Canvas/LevelUpDialog/Message"));
            Commands.Click("Canvas/LevelUpDialog/OkButton");
            Assert.Contains("LevelUpDialogCoin Closed", logs);

            Commands.Click(SCREEN + "LevelUpSlot");
            Assert.Contains("slot", TextAt("Canvas/LevelUpDialog/Message"));
            Commands.Click("Canvas/LevelUpDialog/OkButton");
            Assert.Contains("LevelUpDialogSlot Closed", logs);
        }

        [Fact]
        public void PresentUpgradesAfterTheVideoOrGivesTheItem()
        {
            Commands.Click(SCREEN + "Present");
            Assert.Equal("No.2", TextAt("Canvas/PresentDialog/UpgradeItemId"));
            Commands.Click("Canvas/PresentDialog/VideoButton");
            // One tick lets the video finish; the upgrade message must come before the close, and
            // the closed item is 2, the upgraded id.
            Commands.Tick(1);
            Assert.Equal(new[] { "PresentDialog Upgraded ItemID: 2", "PresentDialog Closed ItemID:2" },
                logs.FindAll(l => l.StartsWith("PresentDialog")));
            Assert.False(IsOpen("PresentDialog"));

            // Cleared so the second check sees only the receive path, where the item stays at 1.
            logs.Clear();
            Commands.Click(SCREEN + "Present");
            Commands.Click("Canvas/PresentDialog/ReceiveButton");
            Assert.Equal(new[] { "PresentDialog Closed ItemID:1" }, logs.FindAll(l => l.StartsWith("PresentDialog")));
        }

        [Fact]
        public void AllItemCompleteCloses()
        {
            Commands.Click(SCREEN + "AllItemComplete");
            Assert.True(IsOpen("AllItemCompleteDialog"));
            Commands.Click("Canvas/AllItemCompleteDialog/OkButton");
            Assert.Contains("AllItemCompleteDialog Closed", logs);
            Assert.False(IsOpen("AllItemCompleteDialog"));
        }

        [Fact]
        public void ReviewLogsTheStoreAndConfirmsTheCoins()
        {
            Commands.Click(SCREEN + "Review");
            Commands.Click("Canvas/GameReviewDialog/ReviewButton");
            // The review button logs the store URL from the app settings, swaps the message to the
            // coin confirmation and hides itself; the later button still closes the dialog.
            Assert.Contains("レビューの開始 : " + AppManager.Settings.App.StoreURL, logs);
            Assert.Equal("100コインを獲得しました！", TextAt("Canvas/GameReviewDialog/Message"));
            Assert.False(StandInLoop.Find("Canvas/GameReviewDialog/ReviewButton").activeSelf);
            Commands.Click("Canvas/GameReviewDialog/LaterButton");
            Assert.False(IsOpen("GameReviewDialog"));
        }

        [Fact]
        public void ReviewTextFollowsTheLanguageWithEnglishAsFallback()
        {
            // The screen cycles Japanese, simplified, traditional, plain Chinese (simplified), Korean, English.
            var titles = new[] { "レビューのお願い", "请给我们评价", "請給我們評價", "请给我们评价", "리뷰 부탁드려요", "Rate us" };
            // Each opening advances the screen's language by one, so six opens walk the titles in
            // order; the simplified title appears twice.
            foreach (var title in titles)
            {
                Commands.Click(SCREEN + "Review");
                Assert.Equal(title, TextAt("Canvas/GameReviewDialog/Title"));
                Commands.Click("Canvas/GameReviewDialog/LaterButton");
                Assert.False(IsOpen("GameReviewDialog"));
            }

            // Any other language falls back to English.
            GameReviewDialog.CreateAndShow(100, SystemLanguage.Unknown, null, null);
            // Called directly with Unknown so the fallback does not depend on the screen's cycle;
            // both the title and the button text must be English.
            Assert.Equal("Rate us", TextAt("Canvas/GameReviewDialog/Title"));
            Assert.Equal("Later", TextAt("Canvas/GameReviewDialog/LaterButton/Text"));
        }
    }
}
