/*
 * Serializable ad-related state: two float countdowns, a list of per-item discounts and a purchase
 * counter. Initialize replaces a null discount list with an empty one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public sealed class AdsDataModel : SaveData
{
    public float SpeedUpLeftTime = 0;
    public float WaitingForNextSpeedUpLeftTime = 0;
    public List<ItemDiscountDataModel> ItemDiscounts;
    public int BuyItemCountForUpgrade;
    public void Initialize()
    {
        this.ItemDiscounts = this.ItemDiscounts ?? new List<ItemDiscountDataModel>();
    }
}
