// Stand-in for UnityEngine.EventSystems.IEventSystemHandler and IPointerDownHandler.
namespace UnityEngine.EventSystems
{
    /// <summary>Marks a receiver of event-system events.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Receives a press on the object's collider.</summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
