/*
 * Pairs a layout map ID with the ItemSlot it places; 0 marks an empty cell.
 */
using UnityEngine.UI;
public class SlotLayOutElement 
{
	public int ID;
	public ItemSlot slot;
}
