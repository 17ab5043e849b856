using UnityEngine;

/// <summary>
/// An item on the merge board. While it is lent to a play slot it is shown faded and cannot be
/// dragged, but a tap still reaches it.
/// </summary>
public class MergeItem : Item
{
    static readonly Color RENTED_COLOR = new Color(1f, 1f, 1f, 0.5f);

    public void ItemActive(bool active)
    {
        IsRented = !active;
        Renderer.color = active ? Color.white : RENTED_COLOR;
        UpdateState();
    }
}
