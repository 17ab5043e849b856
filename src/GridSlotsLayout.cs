/*
 * Places ItemSlots on a grid described by an int map, where each nonzero cell holds the ID of a
 * SlotLayOutElement and zero marks an empty cell. ApplyLayout stores the scale, positions every
 * mapped slot around Center, pushes the scale to the registered scale groups, and then shows only
 * the slots whose ID appears in the map. A subclass must fill LayoutObjects, Center and both
 * margins before it calls ApplyLayout.
 */
using Valsara;
using Valsara.Extensions;
using System.Collections.Generic;
using UnityEngine;
public class GridSlotsLayout
{
	protected SlotLayOutElement[] LayoutObjects;
	protected Vector2 Center;
	protected float MarginRight;
	protected float MarginBottom;
	public float Scale { get; private set; }
	/// <summary>
	/// Removal leaves null holes in this list, and AddLayoutGroupScale fills those holes before it
	/// appends.
	/// </summary>
	private List<ISlotLayoutGroupScale> ScaleLayoutGroups = new List<ISlotLayoutGroupScale>();
	public void AddLayoutGroupScale(ISlotLayoutGroupScale LayoutObj)
    {
		// Nothing is added if the group is already registered; otherwise the first null or
		// destroyed entry is reused, and the group is appended only when no entry is free.
		if (ScaleLayoutGroups.Find(o => o == LayoutObj) is null)
		{
			for(int i = 0; i < ScaleLayoutGroups.Count; i++)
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
		for(int i = 0; i < ScaleLayoutGroups.Count; i++)
        {
			if(ScaleLayoutGroups[i] == LayoutObj)
			{
				ScaleLayoutGroups[i] = null;
				break;
			}
		}
    }
	protected virtual void ApplyLayout(int[,] map, float scale)
	{
		// Scale has to be stored first because LayoutObj reads it for both the positions and the
		// slot scale.
		Scale = scale;
		LayoutObj(map);
		UnlayoutObjDisable(map);
	}

	private float CalcBoundsSize(float count, float spriteSize, float margin)
	{
		return spriteSize * count + margin * (count - 1f);
	}

	private void UnlayoutObjDisable(int[,] map)
	{
		foreach (SlotLayOutElement slot in LayoutObjects)
		{
			slot.slot.gameObject.SetActive(false);
		}

		int upperBound0 = map.GetUpperBound(0);
		int upperBound1 = map.GetUpperBound(1);
		for (int i = map.GetLowerBound(0); i <= upperBound0; i++)
		{
			for (int j = map.GetLowerBound(1); j <= upperBound1; j++)
			{
				int mapID = map[i, j];
				if (mapID != 0)
				{
					ElementById(mapID).slot.gameObject.SetActive(true);
				}
			}
		}
	}
	private SlotLayOutElement ElementById(int ID)
	{
		if (ID == 0)
		{
			return null;
		}
		foreach (SlotLayOutElement element in LayoutObjects)
		{
			if (element.ID == ID)
			{
				return element;
			}
		}
		return null;
	}
	/// <summary>
	/// Counts the nonzero cells of row y; zeros anywhere in the row are ignored, so empty cells
	/// leave no horizontal gaps.
	/// </summary>
	private int CountWidthNum(int[,] map, int y)
	{
		int length = map.GetLength(1);
		int count = 0;
		for (int i = 0; i < length; i++)
		{
			count += ((map[y, i] == 0) ? 0 : 1);
		}
		return count;
	}
	private void LayoutObj(int[,] map)
	{
		int vLength = map.GetLength(0);
		int hLength = map.GetLength(1);
		for (int v = 0; v < vLength; v++)
		{
			// currentW counts the elements already placed in this row, not the column index, so a
			// row such as {0,1,2} packs 1 and 2 side by side and centres them.
			int currentW = 0;
			for (int h = 0; h < hLength; h++)
			{
				SlotLayOutElement element = ElementById(map[v, h]);
				if (element != null)
				{
					float slotScale = Scale * element.slot.DefaultScale;
					int currentRowElements = CountWidthNum(map, v);
					Sprite sprite = element.slot.Sprite;
					Bounds bounds = sprite.bounds;
					bounds.size *= slotScale;
					Vector2 Offset = sprite.GetOffset() * slotScale;
					// The row width uses only this row's element count, but the height spans every
					// map row, even empty ones; a lone element in row 1 of a 3-row map therefore
					// lands on Center.
					Bounds allBounds = new Bounds(Center, new Vector2(CalcBoundsSize(currentRowElements, bounds.size.x, MarginRight * slotScale), CalcBoundsSize(vLength, bounds.size.y, MarginBottom * slotScale)));
					// Example: 3 elements 1 unit wide, a scaled margin of 0.1, Center.x 0 and no
					// offset give a width of 3.2 and min.x -1.6, so currentW 0 lands at -1.1 and
					// currentW 1 at 0.
					float left = allBounds.min.x + bounds.size.x * currentW + MarginRight * slotScale * currentW + (bounds.extents.x + Offset.x / 2.0f);
					float top = allBounds.max.y - (bounds.size.y * v + MarginBottom * slotScale * v + (bounds.extents.y + Offset.y / 2.0f));
					Vector2 newPos = new Vector2(left, top);
					element.slot.transform.position = newPos;
					element.slot.ChangeScale(Scale);
					currentW++;
				}
			}
		}
		// Null or destroyed groups are skipped; each remaining group receives the plain Scale, not
		// the per-slot scale.
		for(int i = 0; i < ScaleLayoutGroups.Count; i++)
        {
			if (!ScaleLayoutGroups[i].IsNullOrDestroyed())
            {
				ScaleLayoutGroups[i].SetScale(Scale);
			}
		}
	}
}
