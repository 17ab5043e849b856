using DG.Tweening;
using UnityEngine;

/// <summary>
/// A slot on the merge board.
/// </summary>
public class MergeSlot : ItemSlot
{
    static readonly float FALL_DURATION = 0.5f;

    /// <summary>
    /// Drops the slot's item from <paramref name="from"/> into place with a bounce.
    /// </summary>
    public void FallItem(Vector3 from)
    {
        Item item = GetData().Item;
        item.SetPos(from);
        item.MoveTo(GetPos(), null, Ease.OutBounce, FALL_DURATION);
    }
}
