using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// An item on the board or in the room. It shows its data's sprite, or a closed box until its
/// first tap, and passes on the touches its UserTouchController routes to it.
/// </summary>
public class Item : MonoBehaviour
{
    /// <summary>
    /// Free is idle on the board. A rented item is lent to a play slot, a boxed one is still
    /// closed, and a moving one is dragged or on its way somewhere. Only Free merge items drag.
    /// </summary>
    public enum ItemState
    {
        Free,
        InBox,
        Moving,
        Rented,
    }

    static readonly float MOVE_DURATION = 0.25f;

    #region UnityInspecter Fields

    [SerializeField]
    public SpriteRenderer Renderer;
    [SerializeField]
    private Sprite BoxSprite;

    #endregion

    /// <summary>
    /// Raised on every tap, not only the first. Events start with empty handlers, so raising them
    /// needs no null check.
    /// </summary>
    public event Action<Item> OnClickOnce = a => { };
    public event Action<Item> OnTouchStart = a => { };
    public event Action<Item> OnTouchMove = a => { };
    public event Action<Item> OnTouchEnd = a => { };

    #region Fields

    protected ItemDataModel Data;
    protected bool IsInBox;
    protected bool IsRented;
    private bool IsDragged;
    private Tweener Tweener;
    private float DefaultScale = -1f;

    #endregion

    #region Properties

    public ItemState CurrentState { get; private set; }

    /// <summary>
    /// True while a move tween runs (into a slot, falling, or into the trash).
    /// </summary>
    internal bool IsMoving => Tweener != null && Tweener.IsActive();

    #endregion

    #region Data

    public ItemDataModel GetData()
    {
        return Data;
    }

    /// <summary>
    /// Keeps the data but shows the closed box. The first tap opens it.
    /// </summary>
    public void SetData(ItemDataModel data)
    {
        Data = data;
        IsInBox = true;
        Renderer.sprite = BoxSprite;
        UpdateState();
    }

    /// <summary>
    /// Shows the data's sprite at once. An item that already has data takes the new values into
    /// its own model, so a slot's saved ItemData (the same object) follows a level-up.
    /// </summary>
    public void SetDataAndLoad(ItemDataModel data)
    {
        if (Data == null)
        {
            Data = data;
        }
        else
        {
            Data.OverrideData(data);
        }
        IsInBox = false;
        Renderer.sprite = Data.CurrentSprite;
        UpdateState();
    }

    public void SetTouchController(UserTouchController controller)
    {
        controller.AddItem(this);
    }

    #endregion

    #region Position & Scale

    public Vector3 GetPos()
    {
        return transform.position;
    }

    /// <summary>
    /// Places the item at once, stopping any move tween.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        StopMove();
        transform.position = pos;
        UpdateState();
    }

    /// <summary>
    /// Multiplies the prefab scale, so repeated calls never compound.
    /// </summary>
    public void ChangeScale(float scale)
    {
        if (DefaultScale < 0f)
        {
            DefaultScale = transform.localScale.x;
        }
        transform.localScale = Vector3.one * (DefaultScale * scale);
    }

    /// <summary>
    /// Tweens the item into the trash, calls back and destroys it.
    /// </summary>
    public void GoTrash(Vector3 trashPos, Action onEnd)
    {
        MoveTo(trashPos, () =>
        {
            onEnd?.Invoke();
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// The item counts as Moving until it arrives. A new move or SetPos replaces this one without
    /// calling back.
    /// </summary>
    internal void MoveTo(Vector3 pos, Action onArrived = null, Ease ease = Ease.InOutSine, float duration = -1f)
    {
        StopMove();
        Tweener = transform.DOMove(pos, duration < 0f ? MOVE_DURATION : duration)
            .SetEase(ease)
            .OnComplete(() =>
            {
                Tweener = null;
                UpdateState();
                onArrived?.Invoke();
            });
        UpdateState();
    }

    private void StopMove()
    {
        if (IsMoving)
        {
            Tweener.Kill();
        }
        Tweener = null;
    }

    #endregion

    #region Touch (called by UserTouchController)

    /// <summary>
    /// A tap opens a closed box first, then raises OnClickOnce.
    /// </summary>
    internal virtual void RaiseClick()
    {
        if (IsInBox)
        {
            IsInBox = false;
            Renderer.sprite = Data.CurrentSprite;
            UpdateState();
        }
        OnClickOnce(this);
    }

    internal void RaiseTouchStart()
    {
        StopMove();
        IsDragged = true;
        UpdateState();
        OnTouchStart(this);
    }

    internal void RaiseTouchMove()
    {
        OnTouchMove(this);
    }

    /// <summary>
    /// The drag is over before the handlers run, so they see the item's resting state.
    /// </summary>
    internal void RaiseTouchEnd()
    {
        IsDragged = false;
        UpdateState();
        OnTouchEnd(this);
    }

    #endregion

    /// <summary>
    /// Rented wins over a closed box, and a closed box over moving.
    /// </summary>
    protected void UpdateState()
    {
        CurrentState = IsRented ? ItemState.Rented
            : IsInBox ? ItemState.InBox
            : (IsDragged || IsMoving) ? ItemState.Moving
            : ItemState.Free;
    }
}
