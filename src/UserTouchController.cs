using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's one pointer reader. A press takes the topmost registered item under the pointer.
/// Moving past the EventSystem's drag threshold drags a Free merge item; a release without a drag
/// is a tap. A released drag goes to the item, then to the registered slot under the pointer, and
/// an item that nobody took goes back to its slot.
/// </summary>
public class UserTouchController : MonoBehaviour
{
    #region Fields

    private readonly List<Item> Items = new List<Item>();
    private readonly List<ItemSlot> Slots = new List<ItemSlot>();

    private Item TouchItem;
    private Vector3 PressScreenPos;
    private bool IsDragging;

    #endregion

    #region Register

    internal void AddItem(Item item)
    {
        if (!Items.Contains(item))
        {
            Items.Add(item);
        }
    }

    internal void AddSlot(ItemSlot slot)
    {
        if (!Slots.Contains(slot))
        {
            Slots.Add(slot);
        }
    }

    #endregion

    #region Input

    private void Update()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        Vector3 screenPos = Input.mousePosition;
        Vector3 worldPos = cam.ScreenToWorldPoint(screenPos);
        worldPos.z = 0f;

        if (Input.GetMouseButtonDown(0))
        {
            Press(screenPos, worldPos);
        }
        else if (Input.GetMouseButton(0))
        {
            Move(screenPos, worldPos);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Release(worldPos);
        }
    }

    private void Press(Vector3 screenPos, Vector3 worldPos)
    {
        // Destroyed items compare equal to null and are dropped here.
        Items.RemoveAll(item => item == null);
        TouchItem = null;
        IsDragging = false;
        PressScreenPos = screenPos;

        // The nearest to the camera wins; on a tie, the later registered one.
        foreach (Item item in Items)
        {
            if (item.gameObject.activeInHierarchy
                && IsInside(item.Renderer.bounds, worldPos)
                && (TouchItem == null || item.transform.position.z <= TouchItem.transform.position.z))
            {
                TouchItem = item;
            }
        }
    }

    private void Move(Vector3 screenPos, Vector3 worldPos)
    {
        if (TouchItem == null)
        {
            return;
        }
        if (!IsDragging)
        {
            if ((screenPos - PressScreenPos).magnitude <= AppManager.EventSystem.pixelDragThreshold
                || !(TouchItem is MergeItem)
                || TouchItem.CurrentState != Item.ItemState.Free)
            {
                return;
            }
            IsDragging = true;
            TouchItem.RaiseTouchStart();
        }
        TouchItem.SetPos(worldPos);
        TouchItem.RaiseTouchMove();
    }

    private void Release(Vector3 worldPos)
    {
        Item item = TouchItem;
        bool wasDragging = IsDragging;
        TouchItem = null;
        IsDragging = false;
        if (item == null)
        {
            return;
        }
        if (!wasDragging)
        {
            item.RaiseClick();
            return;
        }

        item.SetPos(worldPos);
        item.RaiseTouchEnd();
        ItemSlot slot = GetSlot(worldPos);
        if (slot != null)
        {
            slot.RaiseTouchEnd();
        }

        // Taken items are moving (into a slot or the trash), rented, or out of their slot.
        if (!item.IsMoving && item.CurrentState != Item.ItemState.Rented)
        {
            ItemSlot home = Slots.Find(s => s.GetData().Item == item);
            if (home != null)
            {
                home.SetItemAndMoveToSlotPos(item);
            }
        }
    }

    private ItemSlot GetSlot(Vector3 worldPos)
    {
        foreach (ItemSlot slot in Slots)
        {
            if (slot.gameObject.activeInHierarchy && IsInside(slot.GetBounds(), worldPos))
            {
                return slot;
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Containment on the x-y plane; depth is ignored.
    /// </summary>
    internal static bool IsInside(Bounds bounds, Vector3 pos)
    {
        return bounds.min.x <= pos.x && pos.x <= bounds.max.x
            && bounds.min.y <= pos.y && pos.y <= bounds.max.y;
    }
}
