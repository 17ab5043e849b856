using System;
using UnityEngine;

/// <summary>
/// Base of the drop targets beside the merge board. A dragged merge item released over one of
/// its empty slots, or else over its own sprite, is handed to DropOnSprite.
/// </summary>
public abstract class ItemDropOnSprite : MonoBehaviour
{
    /// <summary>
    /// The drop: the dragged item (still in its merge slot) and the empty slot it was released
    /// over, or null when it landed on the sprite.
    /// </summary>
    public class ItemStateResult
    {
        public Item DrugItem;
        public ItemSlot TargetSlot;
    }

    #region UnityInspecter Fields

    [SerializeField]
    protected UserTouchController UserTouchController;
    [SerializeField]
    protected ItemsProvider ItemsProvider;

    #endregion

    public event Action<ItemStateResult> OnDrop = a => { };

    #region Fields

    protected ItemSlot[] ItemSlots;
    protected ItemStateResult CurrentItems;
    private SpriteRenderer DropSprite;

    #endregion

    protected virtual void Awake()
    {
        ItemSlots = GetComponentsInChildren<ItemSlot>();
        DropSprite = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        BindEvent();
    }

    private void OnDisable()
    {
        UnBindEvent();
    }

    protected abstract void DropOnSprite();

    #region Bind Events

    protected virtual void BindEvent()
    {
        ItemsProvider.OnItemTouchEnd += OnItemTouchEnd;
    }

    protected virtual void UnBindEvent()
    {
        ItemsProvider.OnItemTouchEnd -= OnItemTouchEnd;
    }

    #endregion Bind Events

    private void OnItemTouchEnd(Item item)
    {
        if (!(item is MergeItem))
        {
            return;
        }
        Vector3 pos = item.GetPos();
        ItemSlot target = Array.Find(ItemSlots, slot =>
            slot.gameObject.activeInHierarchy
            && slot.GetData() != null
            && slot.GetData().Item == null
            && UserTouchController.IsInside(slot.GetBounds(), pos));
        if (target == null && (DropSprite == null || !UserTouchController.IsInside(DropSprite.bounds, pos)))
        {
            return;
        }

        CurrentItems = new ItemStateResult { DrugItem = item, TargetSlot = target };
        DropOnSprite();
        OnDrop(CurrentItems);
    }
}
