/*
 * Test subclass of GridSlotsLayout that sets the center and margins, wraps each slot in a layout
 * element with an ID counted from 1, then runs ApplyLayout on the given map.
 */
using UnityEngine;

public class AutoLayoutSlotTest : GridSlotsLayout
{
    public void ApplyTest(int[,] map, ItemSlot[] slots, Vector2 center, float marginRight, float marginBottom)
    {
        Center = center;
        MarginRight = marginRight;
        MarginBottom = marginBottom;
        LayoutObjects = new SlotLayOutElement[slots.Length];
        for (var index = 0; index < slots.Length; index++)
        {
            // IDs follow array order offset by one, so slots[0] gets ID 1 and slots[2] gets ID 3.
            LayoutObjects[index] = new SlotLayOutElement
            {
                ID = index + 1,
                slot = slots[index],
            };
        }

        ApplyLayout(map, 1.0f);
    }
}
