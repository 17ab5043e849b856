// Stand-in for UnityEngine.EventSystems.IPointerDownHandler and PointerEventData (whose handler reads nothing of it).
namespace UnityEngine.EventSystems
{
    /// <summary>Receives a press on the object's collider.</summary>
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
