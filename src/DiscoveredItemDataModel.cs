/*
 * Item record extended with merge and play counters; ConvertFrom copies only the detail's item_id.
 */
using UnityEngine;
using System;

[Serializable]
public class DiscoveredItemDataModel : ItemDataModel
{
    public int MergeCount;
    public int PlayCount;

    public static DiscoveredItemDataModel ConvertFrom(ItemDetails.Detial detail)
    {
        return new DiscoveredItemDataModel { Id = detail.item_id };
    }
}
