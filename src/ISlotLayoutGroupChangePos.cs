using UnityEngine;

/// <summary>
/// An object that follows an item slot when a slot layout moves the slot.
/// </summary>
public interface ISlotLayoutGroupChangePos
{
	void ChangeLayoutObjPos(ItemSlot itemSlot, Vector3 newPos);
}
