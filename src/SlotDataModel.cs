/*
 * Saved slot holding an item's data. The Item setter stores the runtime Item and sets ItemData to
 * item.GetData(), or to null when item.IsNullOrDestroyed() holds.
 */
using UnityEngine;
using System;

[Serializable]
public class SlotDataModel : SaveData {
    public int Id;
    public ItemDataModel ItemData;
    public int BorrowedSlotId;

    [NonSerialized]
    Item item;

    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            ItemData = item.IsNullOrDestroyed() ? null : item.GetData();
        }
    }
}
