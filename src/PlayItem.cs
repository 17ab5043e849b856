using System;
using UnityEngine;

/// <summary>
/// An item placed in the room. One chara at a time visits it: the chara walks to the item, plays
/// its animation on the item's renderer, then leaves. The play events are one-shot per visit,
/// because PlaySlotsController subscribes them again for every chara it assigns.
/// </summary>
public class PlayItem : Item
{
    public event Action<PlayItem> OnStartPlayAnime = _ => { };
    public event Action<PlayItem> OnEndPlayAnime = _ => { };

    #region Fields

    private Chara visitor;
    private bool isLeaving;

    #endregion

    #region Properties

    /// <summary>
    /// True while a chara is on its visit, and while the item is on its way back (so no new
    /// chara is sent to it).
    /// </summary>
    public bool HasChara => isLeaving || visitor != null;

    #endregion

    #region Methods

    /// <summary>
    /// Walks the chara to this item and plays with it. The start event fires on arrival, the end
    /// event when the play animation ends; both then lose their handlers.
    /// </summary>
    public void SetCharaAndPlay(Chara chara)
    {
        visitor = chara;
        chara.MoveToItem(this, () =>
        {
            OnStartPlayAnime(this);
            chara.StartPlayItemAnime(this, EndVisit);
        });
    }

    /// <summary>
    /// Sends the visiting chara away, moves to the target, calls back, then destroys itself.
    /// Later calls while it is on its way are ignored.
    /// </summary>
    public void MoveToDestroy(Vector3 target, Action onArrived)
    {
        if (isLeaving)
        {
            return;
        }

        isLeaving = true;

        // A playing chara ends its visit through EndVisit; one still walking here just wanders
        // off without an end event.
        if (visitor != null)
        {
            visitor.StopAction();
        }

        MoveTo(target, () =>
        {
            onArrived?.Invoke();
            Destroy(gameObject);
        });
    }

    private void EndVisit()
    {
        visitor = null;

        var handler = OnEndPlayAnime;
        OnStartPlayAnime = _ => { };
        OnEndPlayAnime = _ => { };
        handler(this);
    }

    #endregion
}
