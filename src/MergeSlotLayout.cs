/*
 * Picks a grid map and a scale for a given number of merge slots and hands both to
 * GridSlotsLayout.ApplyLayout. SetSlots must run first: it stores the centre and margins and gives
 * the slots IDs 1 to n in array order, which are the IDs the maps refer to. UpdateSlots then
 * places and shows exactly the slots whose IDs appear in the chosen map.
 */
using UnityEngine;

public class MergeSlotLayout : GridSlotsLayout
{
	public void SetSlots(ItemSlot[] slots, Vector2 center, float marginRight, float marginBottom)
	{
		Center = center;
		MarginRight = marginRight;
		MarginBottom = marginBottom;
		// Rebuilding LayoutObjects replaces any slot list set by an earlier call.
		LayoutObjects = new SlotLayOutElement[slots.Length];

		for (int i = 0; i < slots.Length; i++)
		{
			ItemSlot slot = slots[i];
			LayoutObjects[i] = new SlotLayOutElement()
            {
				ID = i + 1,//1~16
				slot = slot
			};
		}
	}

	public void UpdateSlots(int contentCount)
	{
		int[,] itemSwitch = LayoutMapSelect(contentCount);
		float scale = SlotScale(contentCount);

		ApplyLayout(itemSwitch, scale);
	}

	private float SlotScale(int contentCount)
	{
		// Counts 13 to 16, which use four-column maps, are drawn at 0.9 scale; every other count
		// is drawn at 1.
		if (contentCount > 12)
		{
			return 0.9f;
		}
		return 1f;
	}

	/// <summary>
	/// Within a row, only the number of nonzero cells sets the horizontal positions, while the
	/// number of rows sets the vertical spread; case 1 uses a 3x3 map, so its single slot sits in
	/// the centre row.
	/// </summary>
	private int[,] LayoutMapSelect(int contentCount)
	{
		switch (contentCount)
		{
			case 1:
				return new int[3, 3]
				{
						{
							0,
							0,
							0
						},
						{
							0,
							1,
							0
						},
						{
							0,
							0,
							0
						}
				};
			case 2:
				return new int[3, 3]
				{
						{
							0,
							0,
							0
						},
						{
							1,
							2,
							0
						},
						{
							0,
							0,
							0
						}
				};
			// Row {0,1,2} holds two entries, so slots 1 and 2 are centred side by side rather than
			// shifted right, and slot 3 is centred below them.
			case 3:
				return new int[2, 3]
				{
						{
							0,
							1,
							2
						},
						{
							0,
							3,
							0
						}
				};
			case 4:
				return new int[2, 3]
				{
						{
							1,
							2,
							0
						},
						{
							3,
							4,
							0
						}
				};
			case 5:
				return new int[2, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							0
						}
				};
			case 6:
				return new int[3, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							0
						},
						{
							6,
							0,
							0
						}
				};
			case 7:
				return new int[3, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							0,
							0
						}
				};
			case 8:
				return new int[3, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							8,
							0
						}
				};
			case 9:
				return new int[3, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							8,
							9
						}
				};
			case 10:
				return new int[4, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							8,
							9
						},
						{
							10,
							0,
							0
						}
				};
			case 11:
				return new int[4, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							8,
							9
						},
						{
							10,
							11,
							0
						}
				};
			case 12:
				return new int[4, 3]
				{
						{
							1,
							2,
							3
						},
						{
							4,
							5,
							6
						},
						{
							7,
							8,
							9
						},
						{
							10,
							11,
							12
						}
				};
			// From 13 on, the extra IDs fill a fourth column from the top, so slots 1 to 12 keep
			// their rows; any row holding a fourth entry is wider than the others.
			case 13:
				return new int[4, 4]
				{
						{
							1,
							2,
							3,
							13
						},
						{
							4,
							5,
							6,
							0
						},
						{
							7,
							8,
							9,
							0
						},
						{
							10,
							11,
							12,
							0
						}
				};
			case 14:
				return new int[4, 4]
				{
						{
							1,
							2,
							3,
							13
						},
						{
							4,
							5,
							6,
							14
						},
						{
							7,
							8,
							9,
							0
						},
						{
							10,
							11,
							12,
							0
						}
				};
			case 15:
				return new int[4, 4]
				{
						{
							1,
							2,
							3,
							13
						},
						{
							4,
							5,
							6,
							14
						},
						{
							7,
							8,
							9,
							15
						},
						{
							10,
							11,
							12,
							0
						}
				};
			case 16:
				return new int[4, 4]
				{
						{
							1,
							2,
							3,
							13
						},
						{
							4,
							5,
							6,
							14
						},
						{
							7,
							8,
							9,
							15
						},
						{
							10,
							11,
							12,
							16
						}
				};
			// Any other count, including 0, gives a single empty cell, so no slot is positioned
			// and every slot is hidden.
			default:
				return new int[1, 1];
		}
	}
}
