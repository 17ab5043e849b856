/*
 * Runs the merge board: it collects the ItemSlot children, numbers them 1 to n, lays them out
 * through MergeSlotLayout and restores saved items into them. It follows the save data, laying the
 * board out again when the slot list changes, placing bought items and showing a dialog for newly
 * discovered items. While the slots are active, it listens to the ItemsProvider drag events and
 * highlights slots whose items could merge with the dragged one. Callers that move items use
 * TradeOrMove, RentItem/ReturnItem and SetItemIfHasEmptySlot.
 */
using Valsara.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using TutorialMessage;
using UnityEngine;

public class MergeSlotsController : MonoBehaviour
{
    [SerializeField]
    private UserTouchController UserTouchController;
    [SerializeField]
    private GameObject ItemSlotsParent;
    [SerializeField]
    private ItemsProvider ItemProvider;
    [SerializeField]
    private Transform CenterPos;
    [SerializeField]
    private float SlotMarginRight;
    [SerializeField]
    private float SlotMarginBottom;
    public MergeSlotLayout Layout { get; private set; }
    private ItemSlot[] ItemSlots;

    public event Action<ItemSlot> OnSlotTouchEnd = (ItemSlot a) => { };
    public event Action<Item> OnDrop = (Item Item) => { };
    public event Action<int> OnNewItemDialogClose = (int a) => { };
    private bool IsBindedEvent;
    private void Awake()
    {
        // Slot IDs follow child order: the first ItemSlot found gets ID 1, which matches the IDs
        // MergeSlotLayout gives the same array.
        ItemSlots = ItemSlotsParent.GetComponentsInChildren<ItemSlot>();
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            ItemSlots[i].SetSlotID(i + 1);
            ItemSlots[i].SetTouchController(UserTouchController);
        }
        Layout = new MergeSlotLayout();
        Layout.SetSlots(ItemSlots, CenterPos.position, SlotMarginRight, SlotMarginBottom);
        // Items are restored after the layout has its slots but before Start runs the first
        // UpdateSlots.
        RestoreItem();
    }
    private void Start()
    {
        OnUpdateSlots(SaveManager.GameData.ProgressData.UserMergeSlots);
        SaveManager.GameData.ProgressData.OnUpdateMergeSots += OnUpdateSlots;
        SaveManager.GameData.ProgressData.OnDiscoveredNewItem += OnDiscoveredNewItem;
        SaveManager.GameData.ProgressData.OnBuyItemSuccess += OnBuyItemSuccess;
    }
    private void OnDestroy()
    {
        // The save data outlives this board, so its events must not keep calling into it.
        SaveManager.GameData.ProgressData.OnUpdateMergeSots -= OnUpdateSlots;
        SaveManager.GameData.ProgressData.OnDiscoveredNewItem -= OnDiscoveredNewItem;
        SaveManager.GameData.ProgressData.OnBuyItemSuccess -= OnBuyItemSuccess;
    }
    private void RestoreItem()
    {
        // Each saved entry is matched to the slot with the same ID; an entry the slot already
        // holds by reference is skipped, and an item is loaded only when the saved item data
        // exists with an ID above 0.
        foreach(var data in SaveManager.GameData.ProgressData.UserMergeSlots)
        {
            foreach(var slot in ItemSlots)
            {
                if(slot.GetData().Id == data.Id)
                {
                    if(slot.GetData() == data)
                    {
                        continue;
                    }
                    slot.SetData(data);

                    if (!data.ItemData.IsNullOrDestroyed() && data.ItemData.Id > 0) 
                    {
                        slot.SetItemAndSetSlotPos(ItemProvider.LoadItem(slot.GetData().ItemData.Id));
                    }
                }
            }
        }        
    }

    private void OnBuyItemSuccess(int itemId, int mergeSlotId)
    {
        Item item = ItemProvider.BuyItem(itemId);
        MergeSlot slot = GetSlotById(mergeSlotId).GetComponent<MergeSlot>();
        // The bought item takes the board's current scale and falls into the slot from half a unit
        // above it before OnDrop is raised.
        item.ChangeScale(Layout.Scale);
        slot.SetItem(item);
        Vector3 pos = slot.GetPos();
        pos.y += .5f;
        slot.FallItem(pos);
        
        OnDrop(item);
    }

    public enum TradeItemResult
    {
        Merge,
        Traded,
        Moved,
        CantSet,
    }
    public void ActiveSlots()
    {
        BindEvent();
    }
    public virtual void DisableSlots()
    {
        UnBindEvent();
    }
    public bool HasEmptySlot()
    {
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            // A slot counts as free when it is itself active and holds no item, so slots hidden by
            // the layout are ignored.
            if (ItemSlots[i].gameObject.activeSelf && ItemSlots[i].GetData().Item == null)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Deactivates the item's MergeItem and snaps the item back onto its slot; ReturnItem
    /// reactivates it, and the slot keeps the item throughout.
    /// </summary>
    public void RentItem(Item item)
    {
        ItemSlot slot = GetSlotFromItem(item);
        slot.GetData().Item.GetComponent<MergeItem>().ItemActive(false);
        slot.SetItemPosToSlotPos();
    }
    public void ReturnItem(Item item)
    {
        ItemSlot slot = GetSlotFromItem(item);
        slot.GetData().Item.GetComponent<MergeItem>().ItemActive(true);       
    }
    /// <summary>
    /// The same item ID returns Merge without moving anything and leaves the merge to the caller; a
    /// different item swaps places with the dragged one; an empty slot receives the item after it
    /// leaves its old slot.
    /// </summary>
    public TradeItemResult TradeOrMove(ItemSlot slot, Item item)
    {
        TradeItemResult result = TradeItemResult.CantSet;
        if (slot.GetData().Item != null)
        {
            if (slot.GetData().Item.GetData().Id == item.GetData().Id)
            {
                result = TradeItemResult.Merge;
            }
            else
            {
                TradeItem(slot, item);
                result = TradeItemResult.Traded;
            }
        }
        else if (slot.GetData().Item == null)
        {
            // RemoveItem clears the slot that currently holds the item, so the item is not
            // referenced by two slots after the move.
            RemoveItem(item);
            slot.SetItemAndMoveToSlotPos(item);
            result = TradeItemResult.Moved;
        }
        return result;
    }
    private void TradeItem(ItemSlot slot, Item item)
    {
        TradeItem(slot, GetSlotFromItem(item));
    }

    /// <summary>
    /// Swaps the items of two slots, and each item moves to its new slot's position.
    /// </summary>
    private void TradeItem(ItemSlot slot1, ItemSlot slot2)
    {
        Item item1 = slot1.GetData().Item;
        Item item2 = slot2.GetData().Item;
        slot1.SetItemAndMoveToSlotPos(item2);
        slot2.SetItemAndMoveToSlotPos(item1);
    }
    public ItemSlot GetSlotFromItem(Item item)
    {
        //上から重なっているため
        for (int i = ItemSlots.Length - 1; i >= 0; i--)
        {
            if (ItemSlots[i].GetData().Item != null && ItemSlots[i].GetData().Item == item)
            {
                return ItemSlots[i];
            }
        }
        // Returns null when no slot holds the item.
        return null;
    }
    public ItemSlot GetSlotById(int slotId)
    {
        foreach(var slot in ItemSlots)
        {
            if(slot.GetData().Id == slotId)
            {
                return slot;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null when no free slot exists. HasEmptySlot checks activeSelf but the loop checks
    /// activeInHierarchy, so this can also return null when the free slots sit under an inactive
    /// parent.
    /// </summary>
    public MergeSlot SetItemIfHasEmptySlot(Item item)
    {
        if (!HasEmptySlot())
        {
            return null;
        }

        //上から重なっているため
        for (int i = ItemSlots.Length - 1; i >= 0; i--)
        {
            if (ItemSlots[i].gameObject.activeInHierarchy && ItemSlots[i].GetData().Item == null)
            {
                item.ChangeScale(Layout.Scale);
                ItemSlots[i].SetItem(item);
                OnDrop(item);
                return ItemSlots[i].GetComponent<MergeSlot>();
            }
        }
        return null;
    }
    /// <summary>
    /// Highlights every other unfocused slot that holds a Free item with the dragged item's ID, and
    /// does so only while that ID can still level up; dragging a max-level item focuses nothing.
    /// </summary>
    private void FocusSlots(ItemSlot slot)
    {
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            if (ItemSlots[i].IsFocus == false
                && ItemSlots[i].GetData().Item != null
                && ItemSlots[i] != slot
                && ItemSlots[i].GetData().Item.CurrentState == MergeItem.ItemState.Free
                && ItemSlots[i].GetData().Item.GetData().Id == slot.GetData().Item.GetData().Id
                && ItemProvider.HasNextLevel(slot.GetData().Item)
                )
            {
                ItemSlots[i].FocusSlot(true);
            }
        }
    }
    /// <summary>
    /// Clears the focus only on focused slots that still hold an item.
    /// </summary>
    private void FocusOutSlots()
    {
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            if (ItemSlots[i].IsFocus
                && ItemSlots[i].GetData().Item != null
                )
            {
                ItemSlots[i].FocusSlot(false);
            }
        }
    }
    /// <summary>
    /// The IsBindedEvent flag stops repeated ActiveSlots calls from subscribing twice and makes
    /// DisableSlots a no-op when nothing is bound.
    /// </summary>
    private void BindEvent()
    {
        if (IsBindedEvent)
        {
            return;
        }
        IsBindedEvent = true;
        ItemProvider.OnStartMove += ItemOnTouchStart;
        ItemProvider.OnItemTouchEnd += ItemOnSetItem;
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            ItemSlots[i].OnTouchEnd += _OnSlotTouchEnd;
        }
    }
    private void UnBindEvent()
    {
        if (!IsBindedEvent)
        {
            return;
        }
        IsBindedEvent = false;
        ItemProvider.OnStartMove -= ItemOnTouchStart;
        ItemProvider.OnItemTouchEnd -= ItemOnSetItem;
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            ItemSlots[i].OnTouchEnd -= _OnSlotTouchEnd;
        }
    }
    private void RemoveItem(Item item)
    {
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            if (ItemSlots[i].GetData().Item == item)
            {
                ItemSlots[i].RemoveItem();
                return;
            }
        }
    }
    private void ItemOnTouchStart(Item item)
    {
        FocusSlots(GetSlotFromItem(item));
    }
    private void ItemOnSetItem(Item item)
    {
        FocusOutSlots();
    }
    private void _OnSlotTouchEnd(ItemSlot slot)
    {
        OnSlotTouchEnd(slot);
    }

    /// <summary>
    /// Copies each saved entry onto the slot with the matching ID, then lays out the board for the
    /// number of entries; 13 entries, for example, switch to the four-column map at 0.9 scale.
    /// </summary>
    private void OnUpdateSlots(List<SlotDataModel> slotsData)
    {
        foreach(SlotDataModel data in slotsData)
        {
            foreach (ItemSlot slot in ItemSlots)
            {
                if (slot.GetData().Id == data.Id)
                {
                    if (slot.GetData() == data)
                    {
                        break;
                    }
                    slot.SetData(data);
                    break;
                }
            }
        }
        Layout.UpdateSlots(slotsData.Count);
    }

    private void OnDiscoveredNewItem(int itemId)
    {
        // IDs of 1 or below open no dialog and play no sound.
        if(itemId <= 1)
        {
            return;
        }
        // Closing the dialog raises OnNewItemDialogClose with the discovered ID.
        NewItemDialog.CreateAndShow(itemId, () => 
        {
            OnNewItemDialogClose(itemId);
        });
        SoundManager.PlaySE("complete_goal");
    }
}
