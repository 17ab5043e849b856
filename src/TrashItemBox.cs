/*
 * Trash target for dragged items: its sprite switches to a grabbing image while any item is moved
 * and back when the touch ends. Dropping a merge item on it discards the item and records the move
 * in saved progress.
 */
using Valsara.Mediation;
using UnityEngine;

public class TrashItemBox : ItemDropOnSprite
{
    [SerializeField]
    private Sprite normalSprite;

    [SerializeField]
    private Sprite grabbingSprite;

    private SpriteRenderer spriteRenderer;

    protected override void Awake()
    {
        base.Awake();
        this.spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected override void DropOnSprite()
    {
        // Only merge items are accepted; other dropped items are left alone.
        if (CurrentItems.DrugItem as MergeItem != null)
        {
            CurrentItems.DrugItem.GoTrash(gameObject.transform.position, null);
            SaveManager.GameData.ProgressData.MoveToTrash(CurrentItems.DrugItem.GetData());
        }
    }

    #region Bind Events

    /// <summary>
    /// The sprite handlers are bound alongside the base events and removed again in UnBindEvent.
    /// </summary>
    protected override void BindEvent()
    {
        base.BindEvent();

        ItemsProvider.OnStartMove += ChangeGrabbingImage;
        ItemsProvider.OnItemTouchEnd += ChangeNormalImage;
    }

    protected override void UnBindEvent()
    {
        base.UnBindEvent();

        ItemsProvider.OnStartMove -= ChangeGrabbingImage;
        ItemsProvider.OnItemTouchEnd -= ChangeNormalImage;
    }

    private void ChangeNormalImage(Item item)
    {
        this.spriteRenderer.sprite = normalSprite;
    }

    private void ChangeGrabbingImage(Item item)
    {
        this.spriteRenderer.sprite = grabbingSprite;
    }

    #endregion Bind Events
}
