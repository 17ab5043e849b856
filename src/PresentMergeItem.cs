using System;

/// <summary>
/// A gift box on the merge board. Its first tap offers the next item in a PresentDialog, and the
/// box opens when the dialog closes, on the item it handed out.
/// </summary>
public class PresentMergeItem : MergeItem
{
    /// <summary>
    /// Raised once at most: the dialog opens only while the box is closed, and closing it opens
    /// the box.
    /// </summary>
    public event Action<PresentMergeItem, int> OnUpGradeItemOnce = (a, b) => { };

    #region Fields

    private bool IsDialogOpen;

    #endregion

    /// <summary>
    /// Takes the upgraded data into the item's own model; the box still opens on close.
    /// </summary>
    public void UpGradeItem(ItemDataModel data)
    {
        Data.OverrideData(data);
    }

    internal override void RaiseClick()
    {
        if (!IsInBox)
        {
            base.RaiseClick();
            return;
        }
        if (IsDialogOpen)
        {
            return;
        }

        IsDialogOpen = true;
        PresentDialog.CreateAndShow(Data.Id, Data.Id + 1, nextItemId => OnUpGradeItemOnce(this, nextItemId), _ =>
        {
            IsDialogOpen = false;
            base.RaiseClick();
        });
    }
}
