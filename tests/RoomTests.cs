/*
 * Drives the game and item-coin scenes frame by frame to check how merge items lent to play slots
 * draw charas, pay coins, drop and collect those coins, and how the speed-up boost and welcome
 * coins carry across restarts. Most tests begin with StartFromSave. It writes a board into the
 * save, quits, can move the saved close time back, and starts the scene again, so the tests run on
 * state loaded from the save. The component helpers look objects up by path on every read, so
 * after a restart they return the new scene's objects. TickUntil bounds each wait in simulated
 * seconds, and the Rules region checks single rules with less scene input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>The room of the <c>game</c> scene (play slots, charas, coins, speed-up, welcome coins) and <c>item-coin</c>.</summary>
    public class RoomTests : SceneTest
    {
        private static UserDataModel User => SaveManager.GameData.UserData;
        private static ProgressDataManager Progress => SaveManager.GameData.ProgressData;
        /// <summary>
        /// Finds the object by path on every call, so after a restart the properties below reach
        /// the new scene's components rather than destroyed ones.
        /// </summary>
        private static T Get<T>(string path) where T : Component => StandInLoop.Find(path).GetComponent<T>();
        private static CharaSpawner Spawner => Get<CharaSpawner>("Charas");
        private static CoinSpawner Coins => Get<CoinSpawner>("Coins");
        private static SpeedUpManager SpeedUp => Get<SpeedUpManager>("Canvas/SpeedUp");
        private static PlaySlot PlaySlot(int id) => Get<PlaySlot>("PlaySlots/PlaySlot" + id);
        /// <summary>
        /// Merge slots are reached by id through their controller, while play slots are found by
        /// object name; ids start at 1 in both.
        /// </summary>
        private static ItemSlot MergeSlot(int id) => Get<MergeSlotsController>("MergeSlots").GetSlotById(id);
        /// <summary>
        /// An empty play slot's null item casts to null, which the throw-back tests check.
        /// </summary>
        private static PlayItem PlayItemAt(int id) => (PlayItem)PlaySlot(id).GetData().Item;
        private static int CoinsIn(string area) => Get<CoinDropArea>("Coins/" + area).Count;
        private static bool Active(string path) => StandInLoop.Find(path).activeInHierarchy;

        /// <summary>
        /// Starts once, writes the board (one item id per merge slot), lends merge slot <c>play[i]</c> to play
        /// slot i+1 (0: empty), applies <paramref name="edit"/>, quits and starts again, <paramref name="away"/>
        /// seconds after the quit.
        /// </summary>
        private void StartFromSave(int[] merge, int[] play = null, Action<UserDataModel> edit = null, double away = 0)
        {
            Start("game");
            // Merge slot ids are the 1-based positions in merge, and a 0 entry leaves that slot
            // empty.
            User.MergeSlots = merge.Select((id, i) => new SlotDataModel
            {
                Id = i + 1,
                ItemData = id > 0 ? new ItemDataModel { Id = id } : null,
            }).ToList();
            // Each play entry m borrows merge slot m and copies that slot's item id. For example,
            // merge {1} with play {1} puts item 1 in play slot 1, with BorrowedSlotId 1.
            User.PlaySlots = (play ?? new int[0]).Select((m, i) => new SlotDataModel
            {
                Id = i + 1,
                ItemData = m > 0 ? new ItemDataModel { Id = merge[m - 1] } : null,
                BorrowedSlotId = m,
            }).ToList();
            // The edits run before the quit, so they are saved along with the board.
            edit?.Invoke(User);
            // The quit saves the written data, and the second start loads it.
            Commands.Quit();
            // Moving CloseAppDate back by away seconds makes the next start see that much time
            // passed, without any waiting.
            if (away > 0)
            {
                var file = new ES3File("AppSaveData.es3", false);
                var app = file.Load<AppSaveData>("AppSaveData", null);
                app.CloseAppDate -= TimeSpan.FromSeconds(away);
                file.Save("AppSaveData", app);
                // Sync writes the changed value back to the file, so the next start reads the
                // earlier close time.
                file.Sync();
            }
            Start("game");
            // One tick lets the restarted scene run its first frame before the test inspects it.
            Commands.Tick();
        }

        /// <summary>Runs frames until <paramref name="done"/> holds; false after <paramref name="seconds"/>.</summary>
        private static bool TickUntil(Func<bool> done, float seconds)
        {
            // Checks before each tick and once more after the loop, so a condition first met on
            // the last frame still counts.
            for (int i = 0; i < seconds / StandInLoop.FrameTime; i++)
            {
                if (done()) return true;
                Commands.Tick();
            }
            return done();
        }

        private static void Tap(Vector3 pos) => Commands.Tap(pos.x, pos.y);

        /// <summary>
        /// Compares only x and y to two decimal places, ignoring depth.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.x, actual.x, 2);
            Assert.Equal(expected.y, actual.y, 2);
        }

        #region Through the scenes

        [Fact]
        public void DroppingAMergeItemOnAPlaySlotPlacesItInTheRoom()
        {
            StartFromSave(new[] { 1, 0, 0 });
            // The room's depth is taken at its zPoint, its top edge, so it is drawn behind all it holds.
            Assert.Equal(0.05f, StandInLoop.Find("Room").transform.position.z, 3);
            // 25 s lets the spawner fill the room to its cap of 12 before the drop.
            Commands.Tick(25f);
            Assert.Equal(12, Spawner.Charas.Count);
            var mergeItem = MergeSlot(1).GetData().Item;

            // Above the board the empty play slots light up.
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(MergeSlot(1).GetPos()), true);
            Commands.Tick();
            // The held pointer moves from the merge item to play slot 2, and two ticks let the
            // drag reach the slot.
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(PlaySlot(2).GetPos()), true);
            Commands.Tick();
            Commands.Tick();
            Assert.True(Active("PlaySlots/PlaySlot1/Focus") && Active("PlaySlots/PlaySlot3/Focus"));
            // Releasing the pointer over play slot 2 drops the item there.
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(PlaySlot(2).GetPos()), false);
            Commands.Tick();

            Assert.False(Active("PlaySlots/PlaySlot1/Focus"));
            Assert.Contains("set_item", Commands.Show());
            var playItem = PlayItemAt(2);
            Assert.Equal(1, playItem.GetData().Id);
            // The merge item stays in its slot and is marked Rented, while play slot 2 records
            // that it borrows merge slot 1.
            Assert.Equal(1, User.PlaySlots.Find(s => s.Id == 2).BorrowedSlotId);
            Assert.Equal(Item.ItemState.Rented, mergeItem.CurrentState);
            Assert.Same(mergeItem, MergeSlot(1).GetData().Item);
            // One chara comes for the drop, past the cap of 12, which is now 13.
            Assert.Equal(13, Spawner.Charas.Count);
            // Within half a second the play item settles on its slot's position.
            Commands.Tick(0.5f);
            Near(PlaySlot(2).GetPos(), playItem.GetPos());
        }

        [Fact]
        public void CharasPlayWithPlacedItemsAndTheirSlotsPay()
        {
            StartFromSave(new[] { 1 }, new[] { 1 });
            // After a restart the room starts with 5 to 8 charas, not the full 12.
            Assert.InRange(Spawner.Charas.Count, 5, 8);
            var item = PlayItemAt(1);
            // Single asserts that exactly one chara has claimed the item.
            Assert.True(TickUntil(() => item.HasChara, 1f));
            var chara = Spawner.Charas.Single(c => c.CurrentItem == item);

            // The chara walks up (one placed next to the item may already be there) and plays on the
            // item's renderer, standing on it, its own sprite hidden.
            Assert.True(TickUntil(() => chara.CurrentState == Chara.State.Play, 20f));
            Near(item.GetPos() + new Vector3(0, 0.1f), chara.transform.position);
            Assert.False(chara.CharaRender.gameObject.activeSelf);
            Assert.StartsWith("CharaID" + chara.CharaID + "_play", item.Renderer.sprite.name);

            // Item 1 pays 5 coins every 5 s while the play lasts (6 s), shown over its slot.
            Assert.True(TickUntil(() => Progress.UserNotCollectedCoin == 5, 5.5f));
            Assert.Contains("text \"+5\"", Commands.Show("Canvas/FieldText"));
            // The play lasts about 6 s. When the chara goes out, the item shows its own sprite
            // again, named after item id 1.
            Assert.True(TickUntil(() => chara.CurrentState == Chara.State.GoOut, 5f));
            Assert.Equal("1", item.Renderer.sprite.name);
            // One finished play adds one to the discovered item's PlayCount.
            Assert.Equal(1, Progress.GetDiscoveredItemById(1).PlayCount);

            // The next visit pays the same: its play events did not keep the last visit's handlers.
            Chara next = null;
            // Assigning next inside the lambda keeps the chara found on the frame that matched.
            Assert.True(TickUntil(() => (next = Spawner.Charas.Find(c => c != chara && c.CurrentItem == item
                && c.CurrentState == Chara.State.Play)) != null, 20f));
            Assert.True(TickUntil(() => next.CurrentState == Chara.State.GoOut, 7f));
            // Two visits at 5 coins each give 10, so the second visit's payout was neither doubled
            // nor lost.
            Assert.Equal(10, Progress.UserNotCollectedCoin);
            // A destroyed Unity object compares equal to null, so this waits until the first chara
            // has left and been removed.
            Assert.True(TickUntil(() => chara == null, 20f));
        }

        [Fact]
        public void AFirstRareCharaShowsItsBalloonAndLeavesIfStillReadyAfterTwentySeconds()
        {
            // Three placed items keep charas coming until a rare one arrives, and 300 s bounds
            // that wait.
            StartFromSave(new[] { 1, 1, 1 }, new[] { 1, 2, 3 });
            // Its SE is queued when it spawns and starts on the first free SE source, one queued SE a frame.
            Assert.True(TickUntil(() => Commands.Show().Contains("new_chara"), 300f));
            // The new_chara SE marks the arrival, and the rare chara is then found by its ReaChara
            // component.
            var rare = UnityEngine.Object.FindObjectOfType<ReaChara>();
            Assert.Contains(User.Charas, c => c.Id == rare.CharaID);
            var balloon = rare.transform.Find("NewCharaBalloon(Clone)");
            Assert.NotNull(balloon);
            // Set again, the balloon bobs from the same height each time.
            float SetAgain()
            {
                balloon.GetComponent<NewCharaBalloon>().SetChara(rare, rare.transform);
                Commands.Tick();
                return balloon.Find("Balloon").localPosition.y;
            }
            // Equal heights after two resets show that SetChara restarts the bob instead of adding
            // to the current offset.
            Assert.Equal(SetAgain(), SetAgain(), 3);

            // With every item thrown back, nothing draws it away.
            for (int i = 1; i <= 3; i++) Tap(PlayItemAt(i).GetPos());
            // With no items, 18 s leaves it Ready, and 2.5 s more passes 20 s, so it goes out.
            Commands.Tick(18f);
            Assert.Equal(Chara.State.Ready, rare.CurrentState);
            Commands.Tick(2.5f);
            Assert.Equal(Chara.State.GoOut, rare.CurrentState);
            Assert.True(TickUntil(() => rare == null, 30f));
        }

        [Fact]
        public void PayoutsDropAsCoinsThatATapCollects()
        {
            // No play slots are set, and 1234 uncollected coins are saved, so the restart drops
            // them as coins.
            StartFromSave(new[] { 0 }, edit: u => u.NotCollectedCoin = 1234);
            Commands.Tick();
            // 411, 411 and 412 lie in the emptiest areas in turn: left, right, left.
            Assert.Equal(new[] { 2, 1 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });

            // Tapping the middle of the left area collects its two coins, 411 + 412 = 823, which
            // leaves the right's 411 uncollected.
            var left = Get<BoxCollider2D>("Coins/DropLeft").bounds.center;
            Tap(left);
            Commands.Tick(1f);
            Assert.Equal(0, CoinsIn("DropLeft"));
            Assert.Equal(823, Progress.UserCoin);
            Assert.Equal(411, Progress.UserNotCollectedCoin);

            // Payouts gather into one coin every 3 s.
            Coins.Spawn(60);
            // 60 + 40 gather into one coin within 3 s, which raises the uncollected total from 411
            // to 511.
            Coins.Spawn(40);
            Assert.True(TickUntil(() => CoinsIn("DropLeft") == 1, 3.1f));
            Assert.Contains("drop_down_money", Commands.Show());
            Assert.Equal(511, Progress.UserNotCollectedCoin);

            // The 13th coin of an area collects the area by itself.
            Coins.Load(2_000_000);
            Coins.Load(2_000_000);
            Assert.Equal(new[] { 11, 11 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });
            // From 11 and 11, Load(101) makes two coins, one per area, giving 12 and 12. Load(100)
            // then makes the left's 13th coin, which collects the left area and leaves 0 and 12.
            Coins.Load(101);
            Coins.Load(100);
            Commands.Tick(1.5f);
            Assert.Equal(new[] { 0, 12 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });
            // Collecting the left area moved more than two million into UserCoin.
            Assert.True(Progress.UserCoin > 2_000_000);
        }

        [Fact]
        public void TappingThePlayItemOrItsMergeItemThrowsItBack()
        {
            StartFromSave(new[] { 1 }, new[] { 1 });
            var mergeItem = MergeSlot(1).GetData().Item;
            Assert.Equal(Item.ItemState.Rented, mergeItem.CurrentState);

            // Thrown back during a play, the item sends its chara off and its slot stops paying.
            var item = PlayItemAt(1);
            Chara chara = null;
            Assert.True(TickUntil(() => (chara = Spawner.Charas.Find(c => c.CurrentItem == item
                && c.CurrentState == Chara.State.Play)) != null, 20f));
            // The tap throws the item back at once, and its chara is sent off on the same frame.
            Tap(item.GetPos());
            Assert.Contains("throw", Commands.Show());
            Assert.Equal(Chara.State.GoOut, chara.CurrentState);
            // 6 s covers a whole play, so 0 here shows that no payout fired after the throw.
            Commands.Tick(6f);
            Assert.Equal(0, Progress.UserNotCollectedCoin);
            Assert.Null(PlaySlot(1).GetData().Item);
            // Throwing back clears the borrow link and frees the merge item, and no PlayItem
            // object remains.
            Assert.Equal(0, User.PlaySlots.Find(s => s.Id == 1).BorrowedSlotId);
            Assert.Equal(Item.ItemState.Free, mergeItem.CurrentState);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayItem>());

            // The freed merge item is lent again to play slot 3, and tapping the merge item itself
            // throws that play item back.
            Commands.Drag(mergeItem.GetPos().x, mergeItem.GetPos().y, PlaySlot(3).GetPos().x, PlaySlot(3).GetPos().y);
            Commands.Tick(0.5f);
            Assert.NotNull(PlayItemAt(3));
            Tap(mergeItem.GetPos());
            Commands.Tick(0.5f);
            Assert.Null(PlaySlot(3).GetData().Item);
            Assert.Equal(Item.ItemState.Free, mergeItem.CurrentState);
        }

        [Fact]
        public void SpeedUpRunsForItsDurationThenCoolsDown()
        {
            StartFromSave(new[] { 1 }, new[] { 1 });
            // The reward ad request shows up only as a log line, so log messages are collected
            // during the click.
            var logs = new List<string>();
            Application.LogCallback log = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += log;
            try
            {
                Assert.True(Commands.Click("Canvas/SpeedUp/Button"));
                Assert.Contains("speed_up", Commands.Show());
                Assert.Contains(logs, l => l.Contains("ShowRewardAd"));
            }
            finally
            {
                // Unsubscribing in finally removes the handler even when an assert fails.
                Application.logMessageReceived -= log;
            }
            Assert.Equal(2f, SpeedUp.CurrentSpeed);
            Commands.Tick();
            // 03:00 is the time left on the boost, and Magnification stays hidden while the boost
            // runs.
            Assert.Equal("03:00", Get<UnityEngine.UI.Text>("Canvas/SpeedUp/Time").text);
            Assert.False(Active("Canvas/SpeedUp/Magnification"));

            // Payouts run at Magnification: item 1 pays its 5 coins after 2.5 s of play.
            Assert.True(TickUntil(() => Spawner.Charas.Any(c => c.CurrentState == Chara.State.Play), 15f));
            // Nothing is paid at 2.4 s and 5 coins at 2.6 s, because speed 2 halves the 5 s payout
            // interval to 2.5 s.
            Commands.Tick(2.4f);
            Assert.Equal(0, Progress.UserNotCollectedCoin);
            Commands.Tick(0.2f);
            Assert.Equal(5, Progress.UserNotCollectedCoin);

            // A chara spawned during the boost walks in at x2 from its first step (x1 is at most 1/3 unit a second).
            var present = Spawner.Charas.ToList();
            Chara chara = null;
            Assert.True(TickUntil(() => (chara = Spawner.Charas.Except(present).FirstOrDefault()) != null, 3f));
            Commands.Tick();
            Vector2 from = chara.transform.position;
            Commands.Tick(0.25f);
            Assert.Equal(Chara.State.Ready, chara.CurrentState);
            // Over 0.25 s the speed must be 0.6 to 0.67 units a second, about twice the normal
            // maximum of 1/3.
            Assert.InRange(((Vector2)chara.transform.position - from).magnitude / 0.25f, 0.6f, 0.67f);

            // A click during the boost does nothing; the countdown shows mm:ss.
            float left = User.AdsData.SpeedUpLeftTime;
            Commands.Click("Canvas/SpeedUp/Button");
            Assert.True(User.AdsData.SpeedUpLeftTime < left);
            // Ticking left - 120 s leaves 120 s, shown as 02:00.
            Commands.Tick(left - 120f);
            Assert.Equal("02:00", Get<UnityEngine.UI.Text>("Canvas/SpeedUp/Time").text);

            // 120.5 s more ends the boost. The speed returns to 1, and the button is hidden with
            // Magnification shown during the cooldown. After another 300 s the button returns.
            Commands.Tick(120.5f);
            Assert.Equal(1f, SpeedUp.CurrentSpeed);
            Assert.False(Active("Canvas/SpeedUp/Button"));
            Assert.True(Active("Canvas/SpeedUp/Magnification"));
            Commands.Tick(300f);
            Assert.True(Active("Canvas/SpeedUp/Button"));
        }

        [Fact]
        public void WelcomeCoinsAfterTimeAwayAreSpawnedWhenTheDialogCloses()
        {
            StartFromSave(new[] { 1 }, new[] { 1 }, away: 3600);
            // An hour with item 1 placed: floor(3600 / (5 * 5)) * 5 = 720.
            Assert.Contains("720", Commands.Show("Canvas/WelcomeGameDialog"));
            long before = Progress.UserNotCollectedCoin;

            // Closing the dialog adds the 720 to the uncollected coins, and they appear as one
            // gathered coin within 3 s.
            Assert.True(Commands.Click("Canvas/WelcomeGameDialog/OkButton"));
            Assert.Equal(before + 720, Progress.UserNotCollectedCoin);
            Assert.True(TickUntil(() => CoinsIn("DropLeft") + CoinsIn("DropRight") == 1, 3.1f));
        }

        [Fact]
        public void ItemCoinSceneLaysOutItsCoinsAndAddsMoreOnEveryCoinUpdate()
        {
            // The item-coin scene lays out its own coins without a save being written, 2 on the
            // left and 1 on the right.
            Start("item-coin");
            Commands.Tick();
            Assert.Equal(new[] { 2, 1 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });

            Tap(Get<BoxCollider2D>("Coins/DropLeft").bounds.center);
            Commands.Tick(1f);
            // The left area pays 1666 + 1668, and within 3 s a coin update drops one more coin on
            // the left.
            Assert.Equal(1666 + 1668, Progress.UserCoin);
            Assert.True(TickUntil(() => CoinsIn("DropLeft") == 1, 3.1f));
        }

        #endregion

        #region Rules

        [Fact]
        public void APlayAnimeRunsItsWholeTimeAgainWhenReplayed()
        {
            // The anime runs without a scene on a new renderer: two sprites at 0.1 s each for 1 s
            // in all.
            var renderer = new GameObject("Renderer").AddComponent<SpriteRenderer>();
            int ends = 0;
            var anime = new CharaFlipPlayAnime(new CharaFlipPlayAnimeData
            {
                Renderer = renderer,
                Sprites = new[] { Resources.Load<Sprite>("Board/slot"), Resources.Load<Sprite>("Board/slot_focus") },
                Speed = 0.1f,
                AnimeTime = 1f,
                EndAnimeAction = () => ends++,
            });
            // Counts Update calls from Play until EndAnimeAction fires, capped at 1000 so a
            // missing end cannot hang the test.
            int Frames()
            {
                int frames = 0, end = ends;
                anime.Play();
                for (; ends == end && frames < 1000; frames++) anime.Update();
                return frames;
            }
            // Equal counts show that a replay does not keep the time already run in the previous
            // play.
            Assert.Equal(Frames(), Frames());

            // Stopped halfway, a new Play draws a frame at once.
            anime.Play();
            anime.Update();
            anime.Stop();
            anime.Play();
            Assert.NotNull(renderer.sprite);
        }

        [Fact]
        public void SpawnerAddsACharaEveryTwoSecondsUpToTwelvePlusPlacedItems()
        {
            // The board is empty, so the cap stays at 12.
            StartFromSave(new[] { 0 });
            int count = Spawner.Charas.Count;
            Assert.InRange(count, 5, 8);
            // Two seconds add one chara, and 30 s more reach and hold the cap of 12.
            Commands.Tick(2f);
            Assert.Equal(count + 1, Spawner.Charas.Count);
            Commands.Tick(30f);
            Assert.Equal(12, Spawner.Charas.Count);
        }

        [Fact]
        public void RareCharaIsOneOfTheFirstTwoRelatedCharasAtTwoToOne()
        {
            StartFromSave(new[] { 0 });
            // Both a new item and one played 50 times must keep the same odds.
            foreach (int plays in new[] { 0, 50 })
            {
                Progress.GetDiscoveredItemById(1).PlayCount = plays;
                // 3000 draws at 2 to 1 expect about 2000 of id 1, and 1850 to 2150 allows for
                // sampling spread.
                var ids = Enumerable.Range(0, 3000).Select(_ => GameCalc.GetCharaDataModelAtRandom(1).Id).ToList();
                Assert.All(ids, id => Assert.Contains(id, new[] { 1, 2 }));
                Assert.InRange(ids.Count(id => id == 1), 1850, 2150);
            }
        }

        [Fact]
        public void CoinSpawnerSplitsAnAmountIntoCoinsInTheEmptiestAreas()
        {
            StartFromSave(new[] { 0 });
            Commands.Tick();
            // From empty areas, 100 makes one coin, which goes left when the areas tie. 101 makes
            // two: the right, which is emptier, then the left on a tie, giving 2 and 1. 1234 makes
            // three: right, left, right, giving 3 and 3.
            Coins.Load(100);
            Assert.Equal(new[] { 1, 0 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });
            Coins.Load(101);
            Assert.Equal(new[] { 2, 1 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });
            Coins.Load(1234);
            Assert.Equal(new[] { 3, 3 }, new[] { CoinsIn("DropLeft"), CoinsIn("DropRight") });
        }

        [Fact]
        public void SpeedUpResumesAfterARestartLessTheTimeAway()
        {
            // 100 s of boost left and 30 s away leave about 70 s, and the boost runs right after
            // the start.
            StartFromSave(new[] { 0 }, edit: u => u.AdsData.SpeedUpLeftTime = 100, away: 30);
            Commands.Tick();
            Assert.Equal(2f, SpeedUp.CurrentSpeed);
            Assert.InRange(User.AdsData.SpeedUpLeftTime, 69f, 70f);

            // A 100 s cooldown and 30 s away leave about 70 s of cooldown, at speed 1 with the
            // button hidden.
            StartFromSave(new[] { 0 }, edit: u =>
            {
                u.AdsData.SpeedUpLeftTime = 0;
                u.AdsData.WaitingForNextSpeedUpLeftTime = 100;
            }, away: 30);
            Commands.Tick();
            Assert.Equal(1f, SpeedUp.CurrentSpeed);
            Assert.False(Active("Canvas/SpeedUp/Button"));
            Assert.InRange(User.AdsData.WaitingForNextSpeedUpLeftTime, 69f, 70f);
        }

        #endregion
    }
}
