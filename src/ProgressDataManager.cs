/*
 * Runtime gameplay logic over a UserDataModel: coins, level-ups driven by merge counts, merge and
 * play slots, shop items and their prices, discovered items and the characters tied to items. The
 * constructor tops up ShopItems from ItemDetails, unlocks shop item 1, builds the
 * item-to-character map, applies any level-up already due, then attaches an ItemPrice to each shop
 * item and gathers them in an ItemPriceProvider. Changes go straight into the shared UserDataModel
 * and are announced through the events. Merges raise ExperienceMergeCount, and UpdateUserData
 * turns it into level rewards once it reaches the next level's threshold.
 */
using TMPro;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public enum GetCoreItemType
{
    First,
    Last,
}

public class ProgressDataManager
{
    /// <summary>
    /// Every event starts with an empty handler, so it can be raised without a null check even when
    /// nothing subscribes.
    /// </summary>
    public event Action OnUpdateCoin            = () => {   };
    public event Action<List<SlotDataModel>> OnUpdateMergeSots = (a) => {   };
    public event Action<bool> OnUpdateLevel      = (a) => {   };
    public event Action<int> OnUpdateRoom       = (a) => {   };
    public event Action OnUpdateExperience      = () => {   };
    public event Action<int> OnUpdateShopItems   = (a) => {   };
    public event Action<int> OnDiscoveredNewItem = (a) => {   };
    public event Action OnBuyItemStart          = () => {   };
    public event Action<int, int> OnBuyItemSuccess = (a, b) => {   };
    public event Action<BuyItemFailType> OnBuyItemFail = (a) => {   };
    public event Action OnBuyItemCompleted      = () => {   };
    public event Action<int> OnMoveToTrash       = (a) => {   };
    /// <summary>
    /// Same object as the save store's Data.UserData, so every change made here lands directly in
    /// the saved data.
    /// </summary>
    UserDataModel UserData;
    ItemPriceProvider PriceProvider;
    public ItemDiscounter ItemDiscounter;

    // ---------------------------- Json Data 格納変数宣言 ---------------------------- //

    private LevelRewards LevelRewards = GameMasterData.LevelRewards;
    private ItemDetails ItemDetails = GameMasterData.ItemDetails;

    /// <summary>
    /// キャラのidと関連するアイテムidが保存されている。関連したアイテムはリワードで取得
    /// </summary>
    Dictionary<int, List<int>> RelatedCharaIdsToItemId = new Dictionary<int, List<int>>();

    public ProgressDataManager(UserDataModel userData, ItemDiscounter itemDiscounter)
    {
        UserData = userData;
        ItemDiscounter = itemDiscounter;
        // ShopItems has to be filled before UnlockShopItemById(1), which changes the model it
        // finds for that id.
        RegisterShopItems();
        UnlockShopItemById(1);
        CreateRelatedCharaIdsToItemId();

        // Applies a level-up that may already be due from the saved merge count.
        UpdateUserData();

        var providers = new ItemPrice[ItemDetails.Contents.Count];

        // Pairs the i-th shop item with the i-th ItemDetails entry by position; RegisterShopItems
        // adds items in that same order.
        for (int i = 0; i < UserData.ShopItems.Count; i++)
        {
            var dataModel = UserData.ShopItems[i];
            var detail = ItemDetails.Contents[i];
            // Level comes from the saved model, so the rebuilt price continues from the player's
            // current level.
            var provider = new ItemPrice(detail.item_id, dataModel.Level, detail.start_price, GetItemPriceRatio(detail.item_id));
            dataModel.SetProvider(provider);
            providers[i] = provider;
        }

        PriceProvider = new ItemPriceProvider(providers);
    }

    /// <summary>
    /// Rate tiers: ids above 15 use 1.35, ids 11 to 15 use 1.25 and the rest use 1.165, so id 12
    /// gives 1.25.
    /// </summary>
    public float GetItemPriceRatio(int itemID)
    {
        if (itemID > 15)
        {
            return 1.35f;
        }
        else if (itemID > 10)
        {
            return 1.25f;
        }
        return 1.165f;
    }

    /// <summary>
    /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public void UnLockedItemsForDebug(int latestItemID)
    {
        for (int i = 1; i <= latestItemID; i++)
        {
            // Goes through the shared SaveManager store rather than this instance, and discovers
            // ids 1 through latestItemID in order.
            SaveManager.GameData.ProgressData.AddDiscoveredItemById(i);
        }
    }

    public int GetUnlockItemConditions(int itemId)
    {
        // Shifts the id by the configured offset and clamps it between 1 and the last item_id; for
        // example, offset 2 with last id 20 maps 19 to 20, since 21 is clamped. This mirrors
        // UnlockShopItemIfNeeded, where discovering item N unlocks shop item N − offset.
        return Mathf.Clamp(itemId + GameMasterData.GameSetting.OffsetForUnlockConditions, 1, ItemDetails.Contents[ItemDetails.Contents.Count - 1].item_id);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public void UnLockMergeSlotsForDebug(int latestSlotId)
    {
        for (int i = 1; i <= latestSlotId; i++)
        {
            ReleaseUserMergeSlots(i);
        }
    }

    public SlotDataModel GetPlaySlotData(int slotID)
    {
        // A slot is created and stored on its first request, so this never returns null and
        // PlaySlots grows on demand.
        var result = UserData.PlaySlots.Find(x => x.Id == slotID);
        if (result == null)
        {
            result = new SlotDataModel
            {
                Id = slotID
            };
            UserData.PlaySlots.Add(result);
        }
        return result;
    }

    /// <returns>指定したショップアイテムの現在の価格を返す</returns>
    public long GetPriceOfShopItemById(int itemId)
    {
        // Returns the base price without ItemDiscounter, unlike the price BuyItem charges.
        var shopItem = PriceProvider.GetProvider(itemId);
        return shopItem.Price;
    }

    public void IncreaseDiscoveredItemPlayCountById(int itemId)
    {
        // Expects the item to be discovered already; GetDiscoveredItemById returns null for
        // unknown ids.
        var discoveredItem = GetDiscoveredItemById(itemId);
        discoveredItem.PlayCount++;
    }

    public void IncreaseDiscoveredItemMergeCountById(int itemId)
    {
        // Each merge adds one experience point toward the next level; UpdateUserData then checks
        // whether the threshold is reached.
        UserData.ExperienceMergeCount++;
        var discoveredItem = GetDiscoveredItemById(itemId);
        discoveredItem.MergeCount++;
        OnUpdateExperience();
        UpdateUserData();
    }

    public void AddDiscoveredItemById(int itemId)
    {
        var discoveredItem = GetDiscoveredItemById(itemId);
        // A repeated discovery is ignored, so the unlock check, GarriRixnalytics.GotNewItem and
        // OnDiscoveredNewItem run once per id.
        if (discoveredItem == null)
        {
            UserData.DiscoveredItems.Add(new DiscoveredItemDataModel { Id = itemId });

            // Runs after the Add because UnlockShopItemIfNeeded reads the last entry of
            // DiscoveredItems.
            UnlockShopItemIfNeeded();

            GarriRixnalytics.GotNewItem(itemId);
            OnDiscoveredNewItem(itemId);
        }
    }

    public DiscoveredItemDataModel GetDiscoveredItemById(int itemId)
    {
        foreach (DiscoveredItemDataModel discovered in UserData.DiscoveredItems)
        {
            if (discovered.Id == itemId)
            {
                return discovered;
            }
        }

        return null;
    }

    public void EarnCoin(long value)
    {
        // Zero and negative amounts are ignored; spending goes through UpdateUserCoin directly
        // instead.
        if (value <= 0)
            return;

        UpdateUserCoin(value);
    }

    /// <summary>
    /// ２倍ボーナスなどの回収されていない金額
    /// </summary>
    public void UpdateNotCollectedCoin(long value)
    {
        // Only NotCollectedCoin changes; Coin and TotalCoin stay the same and no event is raised.
        UserData.NotCollectedCoin += value;
    }

    public void BuyItem(int itemId, Action successAction)
    {
        // For an unknown id, only the final UpdateUserData call runs.
        var shopItemOrg = UserData.ShopItems.Find(item => item.Id == itemId);
        if (shopItemOrg != null)
        {
            // The first merge slot with no ItemData receives the purchase; if no slot is free, the
            // purchase fails with SlotsIsFull.
            var mergeData = UserData.MergeSlots.Find(slot => slot.ItemData == null);
            if (mergeData == null)
            {
                OnBuyItemFail(BuyItemFailType.SlotsIsFull);
                return;
            }

            var item = UserData.ShopItems.Find(item => item.Id == itemId);
            // Affordability is checked against the discounted price of the item's current level,
            // before this purchase upgrades it.
            var price = ItemDiscounter.ConvertToPrice(item.Id, item.CurrentPrice);
            if (UserData.Coin < price)
            {
                OnBuyItemFail(BuyItemFailType.NotEnoughCoin);
                return;
            }

            OnBuyItemStart();
            // Coins are deducted before Upgrade, so the amount charged equals the price checked
            // above.
            UpdateUserCoin(-ItemDiscounter.ConvertToPrice(item.Id, item.CurrentPrice));

            // Upgrade
            item.Provider.Upgrade();
            // Each purchase raises the provider's level and price, and the model's Level is copied
            // from it so the new level is saved.
            item.Level = item.Provider.Level;
            SaveManager.GameData.AdsData.BuyItemCountForUpgrade++;
            // After 10 or more purchases, buying the newest unlocked shop item with id 4 or more
            // that has a successor opens PresentDialog offering itemId + 1; the counter resets
            // only on this path.
            if (itemId >= 4 && SaveManager.GameData.AdsData.BuyItemCountForUpgrade >= 10 &&
                GetLastUnlockShopItem().Id == itemId && HasItemId(itemId + 1))
            {
                SaveManager.GameData.AdsData.BuyItemCountForUpgrade = 0;
                // Success is delayed until the dialog callback and uses the id the dialog returns,
                // while the coins have already been spent.
                PresentDialog.CreateAndShow(itemId, itemId + 1, null, resultItemID => 
                {
                    BuySuccess(resultItemID, mergeData.Id, successAction);
                });
            }
            else
            {
                BuySuccess(itemId, mergeData.Id, successAction);
            }
        }
        // Reached on success and for unknown ids; the two failure paths return before this line.
        UpdateUserData();
    }

    void BuySuccess(int itemId, int mergeSlotId, System.Action successAction)
    {
        // Listeners get the bought item id and the target merge slot id, then OnBuyItemCompleted,
        // then the caller's callback.
        OnBuyItemSuccess(itemId, mergeSlotId);
        OnBuyItemCompleted();
        successAction?.Invoke();
    }

    /// <summary>
    /// 休憩してた間の経過時間の割合で入手金額を返す
    /// </summary>
    public long WelcomeGetCoin(TimeSpan closeToOpenAppTime)
    {
        var result = 0L;
        // Elapsed seconds are clamped between 0 and WelcomeCoinMaxHour hours, so a negative span
        // pays nothing.
        var limitSeconds = Mathf.Clamp((float)closeToOpenAppTime.TotalSeconds, 0, 3600 * GameMasterData.GameSetting.WelcomeCoinMaxHour);
        if (limitSeconds > 0)
        {
            foreach (var playSlot in UserData.PlaySlots)
            {
                var itemData = playSlot.ItemData;
                if (itemData == null)
                    continue;
                var itemDetail = GetItemDetailById(itemData.Id);
                // Each occupied play slot pays play_get_coin for every full
                // (play_get_coin_interval × 5) seconds; for example, 3600 s with interval 4 and 10
                // coins gives floor(3600 / 20) × 10 = 1800.
                result += Mathf.FloorToInt(limitSeconds / (itemDetail.play_get_coin_interval * 5)) * itemDetail.play_get_coin;
            }
        }
        return result;
    }

    public void UpdateUserData()
    {
        UpdateLevelRewards();
    }

    public void UpdateRoom(long roomId)
    {
        UserData.RoomID = (int)roomId;
        OnUpdateRoom(UserData.RoomID);
    }

    public int GetMergeCountOnCurrentLevel()
    {
        // Uses the first reward row of the next level; GetRewardsOnCurrentLevel always returns at
        // least one row.
        return GetRewardsOnCurrentLevel()[0].merge_count;
    }

    public ItemDetails.Detial GetItemDetailById(int itemId)
    {
        foreach (ItemDetails.Detial detail in ItemDetails.Contents)
        {
            if (detail.item_id == itemId)
                return detail;
        }

        return null;
    }

    public ShopItemDataModel GetShopItemDataModelById(int shopItemId)
    {
        foreach (ShopItemDataModel shopItemData in UserData.ShopItems)
        {
            if (shopItemData.Id == shopItemId)
            {
                return shopItemData;
            }
        }

        return null;
    }

    /// <summary>
    /// ItemDetailsのうちShopItemsに登録されていないitemを登録する
    /// </summary>
    public void RegisterShopItems()
    {
        // Starts at the current ShopItems count, so only ItemDetails entries past it are appended,
        // matched by position rather than id; saved entries are left as they are.
        for (int i = UserData.ShopItems.Count; i < ItemDetails.Contents.Count; i++)
        {
            var model = ShopItemDataModel.ConvertFrom(ItemDetails.Contents[i]);
            // ConvertFrom sets only Id, so new entries would have Level 0; they start at level 1
            // instead.
            if (model.Level <= 0)
            {
                model.Level = 1;
            }
            UserData.ShopItems.Add(model);
        }
    }

    public List<CharaDataModel> GetRelatedCharaDataModelsByItemId(int itemId)
    {
        var monsterDatas = new List<CharaDataModel>();
        // The Dictionary indexer throws KeyNotFoundException for an item id that no character
        // references.
        foreach (var charaId in RelatedCharaIdsToItemId[itemId])
        {
            // Builds fresh models with unlocked false; UserData.Charas is not changed.
            monsterDatas.Add(new CharaDataModel{ Id = charaId });
        }

        return monsterDatas;
    }

    public List<CharaDataModel> GetUnlockedCharasByItemId(int itemId)
    {
        var monsterDatas = GetRelatedCharaDataModelsByItemId(itemId);
        foreach (var charaData in monsterDatas)
        {
            // A character counts as unlocked when its id appears in UserData.Charas.
            if (UserData.Charas.Find(obj => obj.Id == charaData.Id) != null)
            {
                charaData.unlocked = true;
            }
        }
        return monsterDatas;
    }

    /// <summary>
    /// Returns true only when the id is newly added, so callers can tell a first unlock from a
    /// repeat.
    /// </summary>
    public bool ReleaseCharaByIdIfNeeded(int charaId)
    {
        foreach(var model in UserData.Charas)
        {
            if (model.Id == charaId)
            {
                return false;
            }
        }
        UserData.Charas.Add(new CharaDataModel{ Id = charaId });
        return true;
    }

    public void MoveToTrash(ItemDataModel itemData)
    {
        //すでにゴミ箱の中に存在していた場合移動しない
        foreach (var playSlot in UserData.PlaySlots)
        {
            // Matching is by object reference, not by Id.
            if (playSlot.ItemData == itemData)
            {
                return;
            }
        }

        //アイテムを取得したmergeSlot
        SlotDataModel findMergeSlot = null;
        // There is no break, so if several merge slots hold this object, the last one wins.
        foreach (var mergeSlot in UserData.MergeSlots)
        {
            if (mergeSlot.ItemData == itemData)
            {
                findMergeSlot = mergeSlot;
            }
        }

        //アイテムをおいたmergeSlot
        if (!findMergeSlot.IsNullOrDestroyed())
        {
            // Setting Item to null through the property also clears ItemData, which frees the slot
            // for BuyItem's search for an empty slot.
            findMergeSlot.Item = null;
            OnMoveToTrash(findMergeSlot.Id);
        }
    }

    /// <summary>
    /// マージ結果品を取得する
    /// </summary>
    public int GetUpgradedItemId(int currentItemID)
    {
        // The merge result is the input id plus one, e.g. 7 gives 8; HasItemId checks separately
        // whether that id exists.
        return currentItemID + 1;
    }

    bool UpgradedItemIdValidate(int currentItemID)
    {
        foreach (var item in UserData.ShopItems)
        {
            // Returns false only for a locked shop item with this id; ids not in ShopItems pass.
            if (!item.Unlocked && item.Id == currentItemID)
            {
                return false;
            }
        }
        return true;
    }

    public bool HasItemId(int currentItemID)
    {
        foreach (var item in UserData.ShopItems)
        {
            if (item.Id == currentItemID)
            {
                return true;
            }
        }
        return false;
    }

    public List<ShopItemDataModel> GetUnlockShopItems()
    {
        var unlockItems = new List<ShopItemDataModel>();
        foreach (var item in UserData.ShopItems)
        {
            if (item.Unlocked)
            {
                unlockItems.Add(item);
            }
        }
        return unlockItems;
    }

    /// <summary>
    /// Depends on ShopItems order: it returns the unlocked entry furthest down the list, or null
    /// when none is unlocked.
    /// </summary>
    public ShopItemDataModel GetLastUnlockShopItem()
    {
        ShopItemDataModel lastUnlocked = null;
        foreach (var item in UserData.ShopItems)
        {
            if (item.Unlocked)
            {
                lastUnlocked = item;
            }
        }
        return lastUnlocked;
    }

    public ShopItemDataModel GetLastShopItem()
    {
        // Assumes ShopItems holds at least one entry.
        return UserData.ShopItems[UserData.ShopItems.Count - 1];
    }

    public int UserLevel => UserData.Level;

    public List<DiscoveredItemDataModel> UserDiscoveredItems => UserData.DiscoveredItems;

    public List<SlotDataModel> UserMergeSlots => UserData.MergeSlots;

    public List<SlotDataModel> UserPlaySlots => UserData.PlaySlots;

    public int RoomID => UserData.RoomID;

    public List<ShopItemDataModel> UserShopItems => UserData.ShopItems;

    public long UserCoin => UserData.Coin;

    public long UserNotCollectedCoin => UserData.NotCollectedCoin;

    public int UserExperienceMergeCount => UserData.ExperienceMergeCount;

    public int UserTutorialStep => UserData.TutorialStep;

    public void SetUserTutorialStep(int step)
    {
        UserData.TutorialStep = step;
    }


    
    /// <summary>
    /// 必要経験値を満たしていたらレベルアップ
    /// </summary>
    void UpdateLevelRewards()
    {
        var rewardList = GetRewardsOnCurrentLevel();
        // The first row's merge_count is the threshold: with a threshold of 5, an
        // ExperienceMergeCount of 4 returns early and 5 proceeds.
        if (rewardList[0].merge_count > UserData.ExperienceMergeCount)
        {
            return;
        }

        var isReleased = false;

        // Every row for the next level is applied: Coin adds coins, MergeSlot opens the slot whose
        // id is reward_value, and other types are ignored.
        foreach (var reward in rewardList)
        {
            switch (reward.reward_type)
            {
                case GameBalanceRewardType.Coin:
                    UpdateUserCoin(reward.reward_value);
                    break;
                case GameBalanceRewardType.MergeSlot:
                    ReleaseUserMergeSlots((int) reward.reward_value);
                    isReleased = true;
                    break;
            }
        }
        // Experience resets to 0 instead of carrying over the surplus, so at most one level is
        // gained per call.
        UserData.ExperienceMergeCount = 0;
        UserData.Level = rewardList[0].level;

        GarriRixnalytics.LevelUp(rewardList[0].level);
        // The flag tells listeners whether a merge slot opened during this level-up.
        OnUpdateLevel(isReleased);
    }

    List<LevelRewards.Reward> GetRewardsOnCurrentLevel()
    {
        var rewardList = new List<LevelRewards.Reward>();
        foreach (var reward in LevelRewards.Contents)
        {
            // Collects every LevelRewards row for Level + 1.
            if (reward.level == UserData.Level + 1)
            {
                rewardList.Add(reward);
            }
        }

        if (rewardList.Count == 0)
        {
            // Beyond the table, GameCalc.LevelRewardAfterData supplies a single generated row, so
            // callers can index [0] safely.
            rewardList.Add(GameCalc.LevelRewardAfterData(UserData.Level + 1));
        }

        return rewardList;
    }

    SlotDataModel GetMergeSlotDataModelById(int slotId)
    {
        foreach (var mergeSlot in UserData.MergeSlots)
        {
            if (mergeSlot.Id == slotId)
            {
                return mergeSlot;
            }
        }

        return null;
    }

    void UpdateUserCoin(long value)
    {
        // Only income raises TotalCoin; negative values lower Coin alone.
        if (value > 0)
        {
            UserData.TotalCoin = UserData.TotalCoin + value;
        }

        // Coin has no floor here; BuyItem checks affordability before passing a negative value.
        UserData.Coin = UserData.Coin + value;
        OnUpdateCoin();
    }


    void ReleaseUserMergeSlots(params int[] slotIds)
    {
        // Ids already present are skipped, so repeated rewards or debug calls do not duplicate
        // slots, and the event fires once per slot added.
        foreach (var slotId in slotIds)
        {
            bool isExist = false;
            foreach (var mergeSlot in UserData.MergeSlots)
            {
                if (mergeSlot.Id == slotId)
                {
                    isExist = true;
                    break;
                }
            }

            if (!isExist)
            {
                UserData.MergeSlots.Add(new SlotDataModel { Id = slotId });
                OnUpdateMergeSots(UserData.MergeSlots);
            }
        }
    }

    void ReleaseUserPlaySlots(params int[] slotIds)
    {
        foreach (var slotId in slotIds)
        {
            // Unlike ReleaseUserMergeSlots, this appends without checking for an existing id.
            UserData.PlaySlots.Add(new SlotDataModel { Id = slotId });
        }
    }

    void UnlockShopItemIfNeeded()
    {
        if (UserData.DiscoveredItems.Count == 0)
        {
            return;
        }

        // Uses the most recently added discovery, not the highest id.
        int latestDiscoveredItemId = UserData.DiscoveredItems[UserData.DiscoveredItems.Count - 1].Id;
        // Discovering item N unlocks shop item N − OffsetForUnlockConditions; results of 0 or less
        // are skipped, so with offset 2, discovering item 2 unlocks nothing.
        int unlockItemId = latestDiscoveredItemId - GameMasterData.GameSetting.OffsetForUnlockConditions;
        if (unlockItemId > 0)
        {
            UnlockShopItemById(unlockItemId);
        }

        // Discovering the last item in ItemDetails unlocks every discovered item that is still
        // locked in the shop.
        if (latestDiscoveredItemId == ItemDetails.Contents[ItemDetails.Contents.Count - 1].item_id)
        {
            foreach (var discovered in UserData.DiscoveredItems)
            {
                if (!GetShopItemDataModelById(discovered.Id).Unlocked)
                {
                    UnlockShopItemById(discovered.Id);
                }
            }
        }
    }

    void UnlockShopItemById(int shopItemId)
    {
        // Sets the flag even when it is already set and raises OnUpdateShopItems every time.
        GetShopItemDataModelById(shopItemId).Unlocked = true;
        OnUpdateShopItems(shopItemId);
    }

    void CreateRelatedCharaIdsToItemId()
    {
        // Built once per instance; later calls return immediately.
        if (RelatedCharaIdsToItemId.Count > 0)
        {
            return;
        }
        // Scans character ids 1 through 23 and reads each one's PlayInfos through
        // CharaResoucesLoader.
        for (int charaId = 1; charaId <= 23; charaId++)
        {
            foreach (var monsterDataPlayInfo in CharaResoucesLoader.GetData(charaId).PlayInfos)
            {
                var monItemId = monsterDataPlayInfo.ItemID;
                // One list per item id; a character is added once for each of its PlayInfos that
                // names the item.
                if (RelatedCharaIdsToItemId.TryGetValue(monItemId, out List<int> list))
                {
                    list.Add(charaId);
                }
                else
                {
                    list = new List<int>();
                    list.Add(charaId);
                    RelatedCharaIdsToItemId.Add(monItemId, list);
                }
            }
        }
    }
}
