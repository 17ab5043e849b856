/*
 * Saved shop entry with a level and an unlocked flag. Its price comes from an ItemPrice attached
 * at runtime through SetProvider; JsonUtility does not save properties, so SetProvider must run
 * before CurrentPrice is read.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopItemDataModel : ItemDataModel
{
    public int Level;
    public bool Unlocked;
    public long CurrentPrice => Provider.Price;
    public ItemPrice Provider { get; private set; }

    public void SetProvider(ItemPrice provider)
    {
        Provider = provider;
    }


    public static ShopItemDataModel ConvertFrom(ItemDetails.Detial detail)
    {
        return new ShopItemDataModel { Id = detail.item_id };
    }
}
