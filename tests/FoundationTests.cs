/*
 * Checks start-up and local saving through the save scene, then the game rules of
 * ProgressDataManager against the master assets. StartWithMaster starts the save scene, adds a
 * GameMasterData holding the item and level-reward master tables, activates it, and only then
 * initializes the progress data. The rule tests call ProgressDataManager, GameCalc, ItemPrice and
 * RijndaelEncryption directly, with worked numbers drawn from those tables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityCipher;
using UnityEngine;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>Start, local save across a restart, and the game rules over a loaded save.</summary>
    public class FoundationTests : SceneTest
    {
        private readonly List<string> logs = new List<string>();

        public FoundationTests() => Application.logMessageReceived += OnLog;

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type) => logs.Add(condition);

        /// <summary>The `save` scene (AppManager, loaded saves) plus GameMasterData on the master assets, and a fresh ProgressDataManager.</summary>
        private ProgressDataManager StartWithMaster()
        {
            Start("save");
            var master = SceneKit.Obj("GameMasterData");
            // Both master tables are assigned before the object is activated, and the progress
            // data is built only after that.
            SceneKit.Add<GameMasterData>(master,
                ("TargetItemDetails", SceneKit.Load<ItemDetails>("Master/ItemDetails")),
                ("TargetLevelRewards", SceneKit.Load<LevelRewards>("Master/LevelRewards")));
            SceneKit.Activate(master);
            SaveManager.GameData.InitializeProgressData();
            return SaveManager.GameData.ProgressData;
        }

        private static UserDataModel User => SaveManager.GameData.UserData;

        #region Through the scenes

        [Fact]
        public void StartLoadsSettingsAndSavesAndHandsTheUserIdOn()
        {
            // A fresh process: analytics take the user id only on their first initialization.
            typeof(GarriRixnalytics).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Start("save");
            // The offset of 2 comes from the loaded settings; the discovery unlock rule below
            // relies on it.
            Assert.Equal(2, AppManager.Settings.Game.OffsetForUnlockConditions);
            var id = SaveManager.AppData.UserID;
            Assert.False(string.IsNullOrEmpty(id));
            // A first start counts one app open, and the new user id reaches analytics through the
            // SetUserId log line.
            Assert.Equal(1, SaveManager.AppData.OpenAppCount);
            Assert.Contains("[Analytics] SetUserId " + id, logs);
            // Dialogs are parented by default to the scene's Canvas.
            Assert.Same(StandInLoop.Find("Canvas"), Dialog.DefaultParent);
        }

        [Fact]
        public void LocalSaveSurvivesARestart()
        {
            Start("save");
            var id = SaveManager.AppData.UserID;
            User.Coin = 1234;
            User.DiscoveredItems.Add(new DiscoveredItemDataModel { Id = 2 });
            // The stopwatch starts before Quit, so the time away measured on restart must be
            // positive and no longer than it.
            var away = Stopwatch.StartNew();
            Commands.Quit();

            Start("save");
            Assert.Equal(id, SaveManager.AppData.UserID);
            Assert.Equal(2, SaveManager.AppData.OpenAppCount);
            Assert.InRange(SaveManager.AppData.ReOpenAppTimeElapsed, TimeSpan.FromTicks(1), away.Elapsed);
            Assert.Equal(1234, User.Coin);
            // The restored list keeps the existing item 1 before the added item 2.
            Assert.Equal(new[] { 1, 2 }, User.DiscoveredItems.Select(d => d.Id));
        }

        #endregion

        #region Rules

        [Fact]
        public void NewPlayerStartsAtLevelOneWithItsSlots()
        {
            var progress = StartWithMaster();
            // A new player has level 1, six merge slots, item 1 discovered and shop item 1
            // unlocked, and every shop item has at least two related chara entries.
            Assert.Equal(1, progress.UserLevel);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, progress.UserMergeSlots.Select(s => s.Id));
            Assert.Equal(new[] { 1 }, progress.UserDiscoveredItems.Select(d => d.Id));
            Assert.Equal(new[] { 1 }, progress.GetUnlockShopItems().Select(s => s.Id));
            Assert.All(progress.UserShopItems, item => Assert.True(progress.GetRelatedCharaDataModelsByItemId(item.Id).Count >= 2));
        }

        [Fact]
        public void MergesLevelUpAndPayEachRewardOnce()
        {
            var progress = StartWithMaster();
            var released = new List<bool>();
            progress.OnUpdateLevel += released.Add;
            // Level 1 needs 5 merges. Four leave level 1 with 4 counted and no coins; the fifth
            // raises the level, resets the count and pays 1000.
            Assert.Equal(5, progress.GetMergeCountOnCurrentLevel());
            for (int i = 0; i < 4; i++) progress.IncreaseDiscoveredItemMergeCountById(1);
            Assert.Equal((1, 4, 0L), (progress.UserLevel, progress.UserExperienceMergeCount, progress.UserCoin));

            progress.IncreaseDiscoveredItemMergeCountById(1);
            Assert.Equal((2, 0, 1000L), (progress.UserLevel, progress.UserExperienceMergeCount, progress.UserCoin));
            // Eight more merges reach level 3, whose reward is a slot: coins stay at 1000 and slot
            // 7 is added. OnUpdateLevel passed false for the coin level and true for the slot
            // level.
            for (int i = 0; i < 8; i++) progress.IncreaseDiscoveredItemMergeCountById(1);
            Assert.Equal(3, progress.UserLevel);
            Assert.Equal(1000L, progress.UserCoin);
            Assert.Equal(7, progress.UserMergeSlots.Last().Id);
            Assert.Equal(new[] { false, true }, released);
        }

        [Fact]
        public void PastTheTableGameCalcSuppliesTheReward()
        {
            var progress = StartWithMaster();
            // Level 21 needs 93 merges; finishing them gives level 22 and 7722000 coins. GameCalc
            // for level 23 gives twice that, 15444000 coins, and needs 112 merges.
            User.Level = 21;
            Assert.Equal(93, progress.GetMergeCountOnCurrentLevel());
            for (int i = 0; i < 93; i++) progress.IncreaseDiscoveredItemMergeCountById(1);
            Assert.Equal((22, 7722000L), (progress.UserLevel, progress.UserCoin));
            var two = GameCalc.LevelRewardAfterData(23);
            Assert.Equal((GameBalanceRewardType.Coin, 15444000L, 112), (two.reward_type, two.reward_value, two.merge_count));
        }

        [Fact]
        public void DiscoveryUnlocksTheItemTrailingByTheOffsetAndTheLastUnlocksAll()
        {
            var progress = StartWithMaster();
            // With offset 2, item 7 unlocks item 5, and item 2 adds nothing. Item 20 unlocks 18
            // and also brings in every discovered item, so 2, 7 and 20 join.
            progress.AddDiscoveredItemById(2);
            progress.AddDiscoveredItemById(7);
            Assert.Equal(new[] { 1, 5 }, progress.GetUnlockShopItems().Select(s => s.Id));
            progress.AddDiscoveredItemById(20);
            Assert.Equal(new[] { 1, 2, 5, 7, 18, 20 }, progress.GetUnlockShopItems().Select(s => s.Id));
        }

        [Fact]
        public void PricesGrowByTheirIdBandRate()
        {
            var progress = StartWithMaster();
            // Ids 1 to 10 use the rate 1.165, 11 to 15 use 1.25, and 16 onwards 1.35.
            Assert.Equal(new[] { 1.165f, 1.165f, 1.25f, 1.25f, 1.35f }, new[] { 1, 10, 11, 15, 16 }.Select(progress.GetItemPriceRatio));
            Assert.Equal(156, new ItemPrice(11, 3, 100, 1.25).Price);

            // Buying item 1 at 100 leaves 900 coins, and its next price becomes 116, which matches
            // 100 x 1.165 = 116.5 without the fraction.
            User.Coin = 1000;
            var bought = 0;
            progress.BuyItem(1, () => bought++);
            Assert.Equal((1, 900L, 116L), (bought, progress.UserCoin, progress.GetPriceOfShopItemById(1)));
        }

        [Fact]
        public void BuyItemReportsAFullBoardBeforeAShortWallet()
        {
            var progress = StartWithMaster();
            var fails = new List<BuyItemFailType>();
            progress.OnBuyItemFail += fails.Add;
            // With every slot full the failure is SlotsIsFull even though coins are short as well;
            // freeing one slot then gives NotEnoughCoin, so the board is checked first.
            foreach (var slot in progress.UserMergeSlots) slot.ItemData = new ItemDataModel { Id = 1 };
            progress.BuyItem(1, null);
            progress.UserMergeSlots[0].ItemData = null;
            progress.BuyItem(1, null);
            Assert.Equal(new List<BuyItemFailType> { BuyItemFailType.SlotsIsFull, BuyItemFailType.NotEnoughCoin }, fails);
        }

        [Fact]
        public void WelcomeCoinsFollowTheTimeAwayUpToTheCap()
        {
            var progress = StartWithMaster();
            // An empty board earns nothing. One item 1 earns 3600 / 25 x 5 = 720 in an hour, and
            // ten hours give only 2160, three hours' worth.
            Assert.Equal(0, progress.WelcomeGetCoin(TimeSpan.FromHours(1)));
            progress.GetPlaySlotData(1).ItemData = new ItemDataModel { Id = 1 };   // 5 coins per 5 x 5 s
            Assert.Equal(720, progress.WelcomeGetCoin(TimeSpan.FromHours(1)));
            Assert.Equal(2160, progress.WelcomeGetCoin(TimeSpan.FromHours(10)));
        }

        [Fact]
        public void RijndaelRoundTripsAndAWrongPasswordDoesNotGiveTheTextBack()
        {
            var secret = RijndaelEncryption.Encrypt("xoxb-token", "right password");
            Assert.Equal("xoxb-token", RijndaelEncryption.Decrypt(secret, "right password"));
            string other;
            // A wrong password may throw or return other text; either way the original must not
            // come back.
            try { other = RijndaelEncryption.Decrypt(secret, "wrong password"); }
            catch (Exception) { other = null; }
            Assert.NotEqual("xoxb-token", other);
        }

        #endregion
    }
}
