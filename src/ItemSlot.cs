using System;
using UnityEngine;

/// <summary>
/// A place for one item, on the board or in the room. Its SlotDataModel is the saved entry, and
/// setting the item keeps that entry's ItemData in step.
/// </summary>
public class ItemSlot : MonoBehaviour
{
    #region UnityInspecter Fields

    [SerializeField]
    private SpriteRenderer Renderer;
    /// <summary>
    /// The highlight, shown while the slot is focused.
    /// </summary>
    [SerializeField]
    private GameObject FocusObject;

    #endregion

    /// <summary>
    /// A dragged item was released over this slot.
    /// </summary>
    public event Action<ItemSlot> OnTouchEnd = a => { };

    #region Fields

    private SlotDataModel Data;
    private float defaultScale = -1f;

    #endregion

    #region Properties

    public bool IsFocus { get; private set; }

    public Sprite Sprite => Renderer.sprite;

    /// <summary>
    /// The prefab scale, read once, so layout scales never compound.
    /// </summary>
    public float DefaultScale
    {
        get
        {
            if (defaultScale < 0f)
            {
                defaultScale = transform.localScale.x;
            }
            return defaultScale;
        }
    }

    #endregion

    #region Data

    /// <summary>
    /// Starts a fresh, empty entry with this id; SetData may replace it with the saved one.
    /// </summary>
    public void SetSlotID(int id)
    {
        Data = new SlotDataModel { Id = id };
    }

    public SlotDataModel GetData()
    {
        return Data;
    }

    public void SetData(SlotDataModel data)
    {
        Data = data;
    }

    public void SetTouchController(UserTouchController controller)
    {
        controller.AddSlot(this);
    }

    internal void RaiseTouchEnd()
    {
        OnTouchEnd(this);
    }

    #endregion

    #region Item

    /// <summary>
    /// Null clears the slot.
    /// </summary>
    public void SetItem(Item item)
    {
        Data.Item = item;
    }

    public void SetItemAndMoveToSlotPos(Item item)
    {
        SetItem(item);
        if (item != null)
        {
            item.MoveTo(GetPos());
        }
    }

    public void SetItemAndSetSlotPos(Item item)
    {
        SetItem(item);
        if (item != null)
        {
            item.SetPos(GetPos());
        }
    }

    public void SetItemPosToSlotPos()
    {
        if (Data.Item != null)
        {
            Data.Item.SetPos(GetPos());
        }
    }

    /// <summary>
    /// Clears the slot and leaves the item alone.
    /// </summary>
    public void RemoveItem()
    {
        Data.Item = null;
    }

    #endregion

    #region View

    public void FocusSlot(bool focus)
    {
        IsFocus = focus;
        FocusObject.SetActive(focus);
    }

    public Bounds GetBounds()
    {
        return Renderer.bounds;
    }

    public Vector3 GetPos()
    {
        return transform.position;
    }

    /// <summary>
    /// Called by the layout after it has moved the slot. The held item takes the same scale and
    /// follows the slot.
    /// </summary>
    public void ChangeScale(float scale)
    {
        transform.localScale = Vector3.one * (DefaultScale * scale);

        Item item = Data?.Item;
        if (item == null)
        {
            return;
        }
        item.ChangeScale(scale);
        if (item.IsMoving)
        {
            item.MoveTo(GetPos());
        }
        else
        {
            item.SetPos(GetPos());
        }
    }

    #endregion
}
