using System;
using UnityEngine;

/// <summary>
/// Base of the UI dialogs. A factory instantiates the dialog's prefab from Resources/Dialogs (named
/// after the dialog class) under DefaultParent, the scene's main canvas that AppManager sets.
/// Closing destroys the dialog, then calls the close callback.
/// </summary>
public abstract class Dialog : MonoBehaviour
{
    private const string RESOURCES_ROOT = "Dialogs/";

    public static GameObject DefaultParent;

    #region Methods

    /// <summary>
    /// The clone is renamed after its class, so the host and tests reach it as
    /// "Canvas/&lt;DialogClass&gt;".
    /// </summary>
    protected static T Create<T>() where T : Dialog
    {
        var prefab = Resources.Load<T>(RESOURCES_ROOT + typeof(T).Name);
        var dialog = Instantiate(prefab, DefaultParent.transform, false);
        dialog.name = typeof(T).Name;
        return dialog;
    }

    protected void Close(Action onClosed)
    {
        Destroy(gameObject);
        onClosed?.Invoke();
    }

    #endregion Methods
}
