/*
 * Drives the merge board of the game scene through its save, pointer input and the shop. Each test
 * first calls StartFromSave, which edits the loaded save, quits and restarts so the board is
 * rebuilt from it; the helpers then read slots, items and saved slot data by 1-based slot id.
 * Drag, Hold and Release turn world positions into pointer events through Camera.main, and ticks
 * after them let moves and merges settle before asserting. Slot layout, merges, boxes, gifts, the
 * trash and buying are covered in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valsara.Host;
using Xunit;

namespace Valsara.Tests
{
    /// <summary>The merge board of the <c>game</c> scene, driven by drags and taps from a save each test writes.</summary>
    public class BoardTests : SceneTest
    {
        private static UserDataModel User => SaveManager.GameData.UserData;
        private static ProgressDataManager Progress => SaveManager.GameData.ProgressData;
        private static MergeSlotsController Merge => StandInLoop.Find("MergeSlots").GetComponent<MergeSlotsController>();
        private static ItemsProvider Items => StandInLoop.Find("ItemsProvider").GetComponent<ItemsProvider>();
        private static ItemSlot Slot(int id) => Merge.GetSlotById(id);
        private static Item ItemAt(int id) => Slot(id).GetData().Item;
        /// <summary>
        /// Empty slots read as 0, so results compare directly with the id arrays passed to
        /// StartFromSave.
        /// </summary>
        private static int IdAt(int id) => ItemAt(id)?.GetData().Id ?? 0;
        /// <summary>
        /// Finds the saved slot by its Id, not by list position; null when that id is not in the
        /// save.
        /// </summary>
        private static SlotDataModel Saved(int id) => User.MergeSlots.Find(s => s.Id == id);
        /// <summary>
        /// Counts active slot objects among the MERGE_SLOTS paths, i.e. how many slots the current
        /// level has opened.
        /// </summary>
        private static int ActiveSlots => Enumerable.Range(1, GameScene.MERGE_SLOTS)
            .Count(i => StandInLoop.Find("MergeSlots/Slots/MergeSlot" + i).activeSelf);
        /// <summary>
        /// The Focus child is active while a slot is lit as a merge target for the dragged item.
        /// </summary>
        private static bool Focused(int id) => StandInLoop.Find("MergeSlots/Slots/MergeSlot" + id + "/Focus").activeSelf;
        private static Vector3 TrashPos => StandInLoop.Find("TrashItemBox").transform.position;
        private static string TrashSprite => StandInLoop.Find("TrashItemBox").GetComponent<SpriteRenderer>().sprite.name;

        /// <summary>
        /// Starts the game once, writes the board (one item id per saved slot, 0 for empty) and whatever
        /// <paramref name="edit"/> changes, quits (which saves) and starts again on that save.
        /// </summary>
        private void StartFromSave(int level, int[] items, Action<UserDataModel> edit = null)
        {
            // The first start only loads a save that the edits below can change.
            Start("game");
            User.Level = level;
            User.ExperienceMergeCount = 0;
            // Slot ids are the array index plus one; an id of 0 leaves the slot with no ItemData.
            User.MergeSlots = items.Select((id, i) => new SlotDataModel
            {
                Id = i + 1,
                ItemData = id > 0 ? new ItemDataModel { Id = id } : null,
            }).ToList();
            edit?.Invoke(User);
            // Quitting saves, so the second start builds the board from the edited data.
            Commands.Quit();
            Start("game");
            // Half a second lets the restored items settle on their slots.
            Commands.Tick(0.5f);
        }

        private static void Drag(Vector3 from, Vector3 to)
        {
            Commands.Drag(from.x, from.y, to.x, to.y);
            // Half a second lets the dropped item finish moving or merging before the caller
            // asserts.
            Commands.Tick(0.5f);
        }

        /// <summary>Presses at <paramref name="from"/> and holds the pointer at <paramref name="to"/>.</summary>
        private static void Hold(Vector3 from, Vector3 to)
        {
            // Pressing at the start point first picks up the item there.
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(from), true);
            Commands.Tick();
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(to), true);
            // The pointer stays down, so the item is still being dragged when the caller asserts.
            Commands.Tick();
            Commands.Tick();
        }

        private static void Release(Vector3 at)
        {
            // Lifting the pointer at the target drops the held item there.
            StandInLoop.SetPointer(Camera.main.WorldToScreenPoint(at), false);
            Commands.Tick();
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
        }

        #region Through the game scene

        [Fact]
        public void RestoredBoardShowsTheSavedSlotsAndItems()
        {
            // Slots 2, 4, 5, 6 and 7 are empty; slot 8 holds item 1.
            StartFromSave(1, new[] { 3, 0, 5, 0, 0, 0, 0, 1 });

            Assert.Equal(8, ActiveSlots);
            Assert.Equal(new[] { 3, 0, 5, 0, 0, 0, 0, 1 }, Enumerable.Range(1, 8).Select(IdAt));
            // 8 slots: rows {1,2,3}, {4,5,6}, {7,8}; the short row is centred.
            Near(new Vector3(0.55f, -3.7f), Slot(8).GetPos());
            Near(Slot(8).GetPos(), ItemAt(8).GetPos());
            // Item sprites are named by item id, so item 3 shows sprite "3".
            Assert.Equal("3", ItemAt(1).Renderer.sprite.name);
            Assert.Equal(Item.ItemState.Free, ItemAt(3).CurrentState);
        }

        [Fact]
        public void DraggingMergesMovesAndSwaps()
        {
            StartFromSave(2, new[] { 1, 1, 1, 1, 20, 20 }, u =>
            {
                // Six merges already counted, so the merge below makes 7 and the one after makes
                // 8.
                u.ExperienceMergeCount = 6;
                // Only item 1 counts as discovered, so the 2 made by the merge is new.
                u.DiscoveredItems = new List<DiscoveredItemDataModel> { new DiscoveredItemDataModel { Id = 1 } };
            });

            // While an item is dragged, the equal items light up.
            Hold(Slot(1).GetPos(), Slot(1).GetPos() + new Vector3(0.3f, 0.3f));
            Assert.Equal(Item.ItemState.Moving, ItemAt(1).CurrentState);
            // Slots 2 to 4 hold another item 1; slot 5 holds a 20 and slot 1 is the dragged one,
            // so neither lights.
            Assert.True(Focused(2) && Focused(3) && Focused(4));
            Assert.False(Focused(1) || Focused(5));
            Release(Slot(2).GetPos());
            Assert.Contains("complete_goal", Commands.Show("SoundManager(Clone)"));
            Commands.Tick(0.5f);
            Assert.False(Focused(2) || Focused(3));

            // 1 + 1 merge into a 2: a first discovery, with its dialog and sound.
            Assert.Equal(new[] { 0, 2, 1, 1 }, Enumerable.Range(1, 4).Select(IdAt));
            Assert.Null(Saved(1).ItemData);
            Assert.Equal(2, Saved(2).ItemData.Id);
            Assert.Equal(7, Progress.UserExperienceMergeCount);
            Assert.Equal(1, Progress.GetDiscoveredItemById(2).MergeCount);
            Assert.NotNull(StandInLoop.Find("Canvas/NewItemDialog"));
            // Slots 3 and 4 still hold the other two items of id 1.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MergeItem>().Count(i => i.GetData().Id == 1));

            // The eighth merge reaches level 3, whose reward releases slot 7.
            Drag(Slot(3).GetPos(), Slot(4).GetPos());
            Assert.Equal(3, Progress.UserLevel);
            Assert.Equal(0, Progress.UserExperienceMergeCount);
            // The board started with six slots; the level-3 reward opens a seventh.
            Assert.Equal(7, ActiveSlots);
            Assert.NotNull(StandInLoop.Find("Canvas/LevelUpDialog"));

            // An empty slot takes the item; an occupied one swaps.
            Drag(Slot(2).GetPos(), Slot(1).GetPos());
            // Board before: [0, 2, 0, 2, 20, 20]; moving slot 2 onto the empty slot 1 gives [2, 0,
            // …].
            Assert.Equal(new[] { 2, 0 }, new[] { IdAt(1), IdAt(2) });
            Near(Slot(1).GetPos(), ItemAt(1).GetPos());
            Drag(Slot(1).GetPos(), Slot(5).GetPos());
            // Slot 5 was taken by a 2? No: it held 20, so the 2 and the 20 trade places.
            Assert.Equal(new[] { 20, 2 }, new[] { IdAt(1), IdAt(5) });
            Assert.Equal(20, Saved(1).ItemData.Id);

            // The last item does not merge: the dragged one goes back.
            var last = ItemAt(6);
            Drag(Slot(6).GetPos(), Slot(1).GetPos());
            Assert.Equal(new[] { 20, 20 }, new[] { IdAt(1), IdAt(6) });
            // The same object, not a copy, stays in slot 6: two 20s do not merge because 20 has no
            // next level.
            Assert.Same(last, ItemAt(6));
            Near(Slot(6).GetPos(), last.GetPos());
        }

        [Fact]
        public void FirstTapOpensABoxAndMarksItsIdDiscovered()
        {
            // No item is discovered yet, so opening the box must add one.
            StartFromSave(1, new[] { 0, 0, 0, 0, 0, 0 }, u => u.DiscoveredItems = new List<DiscoveredItemDataModel>());

            // Fewer than 8 unlocked items: the box holds item 1, in the last free slot.
            Item box = Items.CreateItemInBox();
            MergeSlot slot = Merge.SetItemIfHasEmptySlot(box);
            // Falling from half a unit above the slot; a second of ticks lets it land.
            slot.FallItem(slot.GetPos() + new Vector3(0, 0.5f));
            Commands.Tick(1f);
            Assert.Same(box, ItemAt(6));
            Assert.Equal(1, box.GetData().Id);
            // Until opened, a box shows the "box" sprite instead of its item id.
            Assert.Equal("box", box.Renderer.sprite.name);

            // A box does not drag: the release is a tap, which opens it in place.
            Drag(slot.GetPos(), Slot(5).GetPos());
            Assert.Same(box, ItemAt(6));
            Near(slot.GetPos(), box.GetPos());
            Assert.Equal(Item.ItemState.Free, box.CurrentState);
            Assert.Equal("1", box.Renderer.sprite.name);
            Assert.NotNull(Progress.GetDiscoveredItemById(1));
        }

        [Fact]
        public void GiftBoxOffersTheNextItem()
        {
            // Items 1 to 6 unlocked, so the gift's id is one of these and id + 1 exists.
            StartFromSave(1, new[] { 0, 0, 0, 0, 0, 0 }, u => u.ShopItems.ForEach(s => s.Unlocked = s.Id <= 6));

            Item gift = Items.CreatePresentItemBox();
            int id = gift.GetData().Id;
            Merge.SetItemIfHasEmptySlot(gift).SetItemPosToSlotPos();
            Assert.Equal("gift", gift.Renderer.sprite.name);

            Commands.Tap(gift.GetPos().x, gift.GetPos().y);
            // A tap on a gift does not open it: the item stays InBox while the PresentDialog asks
            // for a video.
            Assert.Equal(Item.ItemState.InBox, gift.CurrentState);
            Assert.True(Commands.Click("Canvas/PresentDialog/VideoButton"));
            Commands.Tick(1f);

            Assert.Null(StandInLoop.Find("Canvas/PresentDialog"));
            Assert.Equal(id + 1, gift.GetData().Id);
            // The gift sits in slot 6, the slot SetItemIfHasEmptySlot picked on the empty six-slot
            // board.
            Assert.Equal(id + 1, Saved(6).ItemData.Id);
            Assert.Equal((id + 1).ToString(), gift.Renderer.sprite.name);
            Assert.NotNull(Progress.GetDiscoveredItemById(id + 1));
        }

        [Fact]
        public void ItemDroppedOnTheTrashIsRemoved()
        {
            StartFromSave(1, new[] { 3, 4, 0, 0, 0, 0 });
            var item = ItemAt(1);

            // Holding one unit above the trash already swaps its sprite to "trash_grab".
            Hold(Slot(1).GetPos(), TrashPos + new Vector3(0, 1f));
            Assert.Equal("trash_grab", TrashSprite);
            Release(TrashPos);
            Commands.Tick(0.5f);

            Assert.Equal("trash", TrashSprite);
            // Compared with == instead of Assert.Null, so the engine's equality reports the
            // destroyed item as null.
            Assert.True(item == null);
            Assert.Null(ItemAt(1));
            Assert.Null(Saved(1).ItemData);
            Assert.Equal(4, IdAt(2));
        }

        [Fact]
        public void BuyingChargesAndDropsABoxIntoTheFirstEmptySlot()
        {
            // 13 slots (layout scale 0.9), the last seven taken.
            StartFromSave(1, new[] { 2, 0, 0, 0, 0, 0, 3, 3, 3, 3, 3, 3, 3 }, u =>
            {
                u.Coin = 1000;
                u.ShopItems.ForEach(s => s.Unlocked = s.Id <= 4);
                // Zero purchases so far, so the first buys below do not yet offer an upgrade.
                u.AdsData.BuyItemCountForUpgrade = 0;
            });
            var fails = new List<BuyItemFailType>();
            // Every failed purchase adds its reason, so fails.Last() is the latest one.
            Progress.OnBuyItemFail += fails.Add;
            long price = Progress.GetShopItemDataModelById(1).CurrentPrice;

            bool done = false;
            Progress.BuyItem(1, () => done = true);
            Commands.Tick(1f);
            Assert.True(done);
            Assert.Equal(1000 - price, Progress.UserCoin);
            Assert.True(Progress.GetShopItemDataModelById(1).CurrentPrice > price);
            // Slot 1 holds a 2, so the first empty slot is 2.
            Assert.Equal(1, IdAt(2));
            Assert.Equal(Item.ItemState.InBox, ItemAt(2).CurrentState);
            Near(Slot(2).GetPos(), ItemAt(2).GetPos());
            // With 13 slots the layout scale of 0.9 applies to items too.
            Assert.Equal(0.9f, ItemAt(2).transform.localScale.x, 3);

            User.Coin = 0;
            Progress.BuyItem(1, null);
            Assert.Equal(BuyItemFailType.NotEnoughCoin, fails.Last());

            // The tenth purchase of the newest item offers the next one instead.
            User.Coin = 1000000;
            // Nine purchases counted, so the next purchase is the tenth.
            User.AdsData.BuyItemCountForUpgrade = 9;
            Progress.BuyItem(4, null);
            Commands.Tick();
            Assert.True(Commands.Click("Canvas/PresentDialog/VideoButton"));
            Commands.Tick(1f);
            // The upgraded gift, item 5, lands in slot 3, the next empty slot after 1 and 2.
            Assert.Equal(5, IdAt(3));

            // These fill slots 4 to 6; slots 7 to 13 were taken from the start.
            for (int i = 0; i < 3; i++) Progress.BuyItem(1, null);
            Assert.Null(StandInLoop.Find("Canvas/PresentDialog"));
            Progress.BuyItem(1, null);
            // All 13 slots are taken now, so the purchase fails with SlotsIsFull.
            Assert.Equal(BuyItemFailType.SlotsIsFull, fails.Last());

            // A board that is gone no longer takes the save's purchases.
            Saved(1).ItemData = null;
            UnityEngine.Object.Destroy(Merge.gameObject);
            Commands.Tick();
            int items = UnityEngine.Object.FindObjectsOfType<Item>().Length;
            Progress.BuyItem(1, null);
            Commands.Tick(1f);
            // No new item appears after the purchase once the board is destroyed.
            Assert.Equal(items, UnityEngine.Object.FindObjectsOfType<Item>().Length);
        }

        #endregion

        #region Rules

        [Fact]
        public void HasNextLevelUpToTheLastItem()
        {
            StartFromSave(1, new[] { 0 });
            Assert.True(Items.HasNextLevel(1));
            Assert.True(Items.HasNextLevel(19));
            // 20 is the last item, so it has no next level.
            Assert.False(Items.HasNextLevel(20));
        }

        [Fact]
        public void TradeOrMoveReportsMergeTradeOrMove()
        {
            StartFromSave(1, new[] { 1, 1, 2, 0 });
            var item = ItemAt(1);

            // Merge is only reported for equal ids; the board stays [1, 1, 2, 0].
            Assert.Equal(MergeSlotsController.TradeItemResult.Merge, Merge.TradeOrMove(Slot(2), item));
            Assert.Equal(new[] { 1, 1, 2, 0 }, Enumerable.Range(1, 4).Select(IdAt));

            // Item 1 from slot 1 and the 2 in slot 3 trade places.
            Assert.Equal(MergeSlotsController.TradeItemResult.Traded, Merge.TradeOrMove(Slot(3), item));
            Assert.Equal(new[] { 2, 1, 1, 0 }, Enumerable.Range(1, 4).Select(IdAt));

            // The item, now in slot 3, moves to the empty slot 4 and leaves slot 3 empty.
            Assert.Equal(MergeSlotsController.TradeItemResult.Moved, Merge.TradeOrMove(Slot(4), item));
            Assert.Equal(new[] { 2, 1, 0, 1 }, Enumerable.Range(1, 4).Select(IdAt));
        }

        [Theory]
        [InlineData(1, 1f, 0f, -2.6f)]
        [InlineData(12, 1f, -1.1f, -0.95f)]
        [InlineData(13, 0.9f, -1.485f, -1.115f)]
        public void LayoutMapsFollowTheSlotCount(int count, float scale, float x1, float y1)
        {
            StartFromSave(1, new[] { 0 });
            // Relayouts for the given count without going through a level-up.
            Merge.Layout.UpdateSlots(count);

            Assert.Equal(count, ActiveSlots);
            Assert.Equal(scale, Merge.Layout.Scale);
            Assert.Equal(scale, Slot(1).transform.localScale.x, 3);
            // One slot sits at the centre (0, -2.6); 12 slots start at (-1.1, -0.95); 13 slots
            // start further out at 0.9 scale.
            Near(new Vector3(x1, y1), Slot(1).GetPos());
            if (count == 13)
            {
                // Slot 13 opens a fourth column at the top right; row 2 keeps three slots, centred.
                Near(new Vector3(1.485f, -1.115f), Slot(13).GetPos());
                // Slot 4 opens row 2, whose three slots are centred: x = -0.99, one 0.99-wide step
                // left of the middle.
                Near(new Vector3(-0.99f, -2.105f), Slot(4).GetPos());
            }
        }

        #endregion
    }
}
