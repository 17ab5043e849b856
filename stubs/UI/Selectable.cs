// Stand-in for UnityEngine.UI.Selectable: the interactable flag and the target image of buttons and fields.
namespace UnityEngine.UI
{
    /// <summary>A UI control the player can use while it is interactable.</summary>
    public class Selectable : MonoBehaviour
    {
        private Image targetImage;

        /// <summary>False greys the control out; the host's `click` then refuses it.</summary>
        public bool interactable { get; set; } = true;

        /// <summary>The Image the control tints; defaults to the Image on the same GameObject.</summary>
        public Image image
        {
            get => targetImage != null ? targetImage : GetComponent<Image>();
            set => targetImage = value;
        }

        /// <summary>Active, enabled and interactable: what a tap on it needs.</summary>
        internal bool StandInUsable => isActiveAndEnabled && interactable;
    }
}
