// Stand-in for UnityEngine.UI.InputField: text that raises onValueChanged when it changes, also from code.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A one-line text field.</summary>
    public class InputField : Selectable
    {
        private string value = "";

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        /// <summary>Displays the typed text (kept in step with text).</summary>
        public Text textComponent { get; set; }

        /// <summary>The typed text; setting a different value raises onValueChanged, as in Unity.</summary>
        public string text
        {
            get => value;
            set
            {
                string next = value ?? "";
                if (next == this.value) return;
                this.value = next;
                if (textComponent != null) textComponent.text = next;
                onValueChanged.Invoke(next);
            }
        }

        public override string StandInDescribe() =>
            isActiveAndEnabled ? $"input \"{value.Replace("\n", "\\n")}\"{(interactable ? "" : " (not interactable)")}" : null;
    }
}
