using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Master table of the items, one row per item id from 1 without gaps, in id order. The last row is
/// the top merge level.
/// </summary>
[CreateAssetMenu(fileName = "ItemDetails", menuName = "ScriptableObject/ItemDetails")]
public class ItemDetails : ScriptableObject
{
    public List<Detial> Contents;

    [Serializable]
    public class Detial
    {
        public int item_id;
        /// <summary>
        /// Shop price of the first purchase.
        /// </summary>
        public long start_price;
        /// <summary>
        /// Seconds between two payouts while a character plays with the item.
        /// </summary>
        public float play_get_coin_interval;
        /// <summary>
        /// Coins of one payout.
        /// </summary>
        public long play_get_coin;
    }
}
