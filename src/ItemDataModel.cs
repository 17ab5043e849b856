/*
 * Base serializable item record (an Id plus a runtime-only sprite), and a per-item discount record
 * whose state depends on its countdown.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDataModel : SaveData
{
    public int Id;
    /// <summary>
    /// Excluded from serialization, so CurrentSprite is null after loading until it is set again.
    /// </summary>
    [NonSerialized]
    public Sprite CurrentSprite;

    public void OverrideData(ItemDataModel data)
    {
        Id = data.Id;
        CurrentSprite = data.CurrentSprite;
    }
}

[Serializable]
public class ItemDiscountDataModel : SaveData
{
    public int Id;
    public int DiscountRate;
    public float WaitForNextTimeLeft;
    public bool IsEnable()
    {
        // A countdown of exactly zero counts as enabled, so IsEnable and IsWaitForNext are exact
        // complements.
        return WaitForNextTimeLeft <= 0f;
    }
    public bool IsWaitForNext()
    {
        return WaitForNextTimeLeft > 0f;
    }
};
