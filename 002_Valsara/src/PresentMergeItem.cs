using System;

/// <summary>
/// A gift box on the merge board. Its first tap offers the next item in a PresentDialog, and the
/// box opens when the dialog closes, on the item it handed out.
/// </summary>
public class PresentMergeItem : MergeItem
{
    /// <summary>
    /// Raised at most once, then its handlers are dropped.
    /// </summary>
    public event Action<PresentMergeItem, int> OnUpGradeItemOnce = (a, b) => { };

    #region Fields

    private bool IsDialogOpen;
    private bool IsUpGraded;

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
        int itemId = Data.Id;
        PresentDialog.CreateAndShow(itemId, itemId + 1, UpGrade, resultItemId =>
        {
            // A dialog that only reports the upgraded id on close still upgrades.
            if (resultItemId == itemId + 1)
            {
                UpGrade(resultItemId);
            }
            IsDialogOpen = false;
            base.RaiseClick();
        });
    }

    private void UpGrade(int nextItemId)
    {
        if (IsUpGraded)
        {
            return;
        }
        IsUpGraded = true;
        var handler = OnUpGradeItemOnce;
        OnUpGradeItemOnce = (a, b) => { };
        handler(this, nextItemId);
    }
}
