/*
 * Places slots at explicit offsets from Center: slot i of LayoutObjects goes to map[i] + Center
 * and takes the layout scale. Registered position groups are told about each moved slot, the scale
 * groups get the new scale afterwards, and slots past the end of the map are hidden. Add and
 * Remove work as in GridSlotsLayout: removal leaves a null entry that the next Add reuses.
 */
using Valsara.Extensions;
using System.Collections.Generic;
using UnityEngine;

public class Vector2SlotsLayout
{
    public float Scale;
    protected Vector2 Center;
    protected SlotLayOutElement[] LayoutObjects;
    private List<ISlotLayoutGroupChangePos> ChangePosLayoutGroups = new List<ISlotLayoutGroupChangePos>();
    private List<ISlotLayoutGroupScale> ScaleLayoutGroups = new List<ISlotLayoutGroupScale>();
    public void AddLayoutGroupChangePos(ISlotLayoutGroupChangePos LayoutObj)
    {
        if (ChangePosLayoutGroups.Find(o => o == LayoutObj) is null)
        {
            for (int i = 0; i < ChangePosLayoutGroups.Count; i++)
            {
                if (ChangePosLayoutGroups[i].IsNullOrDestroyed())
                {
                    ChangePosLayoutGroups[i] = LayoutObj;
                    return;
                }
            }
            ChangePosLayoutGroups.Add(LayoutObj);
        }
    }
    public void RemoveLayoutGroupChangePos(ISlotLayoutGroupChangePos LayoutObj)
    {
        for (int i = 0; i < ChangePosLayoutGroups.Count; i++)
        {
            if (ChangePosLayoutGroups[i] == LayoutObj)
            {
                ChangePosLayoutGroups[i] = null;
                break;
            }
        }
    }
    public void AddLayoutGroupScale(ISlotLayoutGroupScale LayoutObj)
    {
        if (ScaleLayoutGroups.Find(o => o == LayoutObj) is null)
        {
            for (int i = 0; i < ScaleLayoutGroups.Count; i++)
            {
                if (ScaleLayoutGroups[i].IsNullOrDestroyed())
                {
                    ScaleLayoutGroups[i] = LayoutObj;
                    return;
                }
            }
            ScaleLayoutGroups.Add(LayoutObj);
        }
    }
    public void RemoveLayoutGroupScale(ISlotLayoutGroupScale LayoutObj)
    {
        for (int i = 0; i < ScaleLayoutGroups.Count; i++)
        {
            if (ScaleLayoutGroups[i] == LayoutObj)
            {
                ScaleLayoutGroups[i] = null;
                break;
            }
        }
    }
    protected virtual void ApplyLayout(Vector2[] layout, float scale)
    {
        // Scale is stored before LayoutObj reads it.
        Scale = scale;
        LayoutObj(layout);
        UnlayoutObjDisable(layout);
    }

    private void UnlayoutObjDisable(Vector2[] map)
    {
        for(int i = 0; i < LayoutObjects.Length; i++)
        {
            // Slot i stays active only when the map has an entry for it; a 5-entry map shows slots
            // 0 to 4 and hides the rest.
            LayoutObjects[i].slot.gameObject.SetActive(map.Length > i);
        }
    }

    private void LayoutObj(Vector2[] map)
    {
        // The map must not be longer than LayoutObjects, because entry i indexes slot i directly.
        for (int i = 0; i < map.Length; i++)
        {
            SlotLayOutElement element = LayoutObjects[i];
            // Example: Center (1, 2) and offset (-0.5, 0) place the slot at (0.5, 2).
            Vector2 newPos = map[i] + Center;
            element.slot.transform.position = newPos;
            element.slot.ChangeScale(Scale);
            // Each live position group receives every slot and its new position as that slot is
            // placed.
            for(int j = 0; j < ChangePosLayoutGroups.Count; j++)
            {
                if (!ChangePosLayoutGroups[j].IsNullOrDestroyed())
                {
                    ChangePosLayoutGroups[j].ChangeLayoutObjPos(element.slot, newPos);
                }
            }
        }
        for (int i = 0; i < ScaleLayoutGroups.Count; i++)
        {
            if (!ScaleLayoutGroups[i].IsNullOrDestroyed())
            {
                ScaleLayoutGroups[i].SetScale(Scale);
            }
        }
    }
}
