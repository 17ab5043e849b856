// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData: what a press handler receives.
namespace UnityEngine.EventSystems
{
    /// <summary>Data of an event-system event.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>Data of a pointer event.</summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }
    }
}
