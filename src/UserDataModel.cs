/*
 * Saved player progress: level, coins, room, slots, characters, discovered and shop items,
 * tutorial step and ads data. Initialize replaces each null list with an empty one and creates
 * AdsData if it is missing, since ProgressDataManager reads these lists without null checks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class UserDataModel : SaveData {
    public int Level;
    public long TotalCoin;
    public long Coin;
    public long NotCollectedCoin;
    public int RoomID;
    public List<SlotDataModel> MergeSlots;
    public List<SlotDataModel> PlaySlots;
    public List<CharaDataModel> Charas;
    public List<DiscoveredItemDataModel> DiscoveredItems;
    public List<ShopItemDataModel> ShopItems;
    public int TutorialStep;
    public int ExperienceMergeCount;

    public AdsDataModel AdsData;

    public void Initialize() {
        this.MergeSlots = this.MergeSlots ?? new List<SlotDataModel>();
        this.PlaySlots = this.PlaySlots ?? new List<SlotDataModel>();
        this.Charas = this.Charas ?? new List<CharaDataModel>();
        this.ShopItems = this.ShopItems ?? new List<ShopItemDataModel>();
        // Only a missing list is seeded with item 1, so a new save starts with the first item
        // discovered, while an empty saved list stays empty.
        if (this.DiscoveredItems == null) {
            this.DiscoveredItems = new List<DiscoveredItemDataModel>();
            this.DiscoveredItems.Add(new DiscoveredItemDataModel { Id = 1 });
        }
        
        this.AdsData = this.AdsData ?? new AdsDataModel();
        this.AdsData.Initialize();
    }
}
