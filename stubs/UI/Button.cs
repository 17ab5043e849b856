// Stand-in for UnityEngine.UI.Button: onClick, invoked by the host's `click` when usable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A clickable UI button.</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Presses the button as a tap would: invokes onClick only when active, enabled and interactable.</summary>
        public bool StandInClick()
        {
            if (!StandInUsable) return false;
            onClick.Invoke();
            return true;
        }

        public override string StandInDescribe() =>
            isActiveAndEnabled ? (interactable ? "button" : "button (not interactable)") : null;
    }
}
