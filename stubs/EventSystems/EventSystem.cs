// Stand-in for UnityEngine.EventSystems.EventSystem: on a press, sends OnPointerDown to the topmost
// IPointerDownHandler whose Collider2D contains the pointer's world point (what a physics raycaster does).
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>Routes pointer presses to scene objects.</summary>
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The enabled event system that dispatches (the last one enabled).</summary>
        private static EventSystem current;

        public int pixelDragThreshold { get; set; } = 10;

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }

        private void Update()
        {
            if (current != this || !Input.GetMouseButtonDown(0)) return;
            Camera camera = Camera.main;
            if (camera == null) return;
            Vector3 screen = Input.mousePosition;
            Vector2 world = camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, -camera.transform.position.z));
            // Topmost: the collider nearest the camera (smallest z), then the one created last.
            IPointerDownHandler target = FindObjectsOfType<Collider2D>()
                .Select((collider, order) => (collider, order))
                .Where(c => c.collider.OverlapPoint(world))
                .OrderBy(c => c.collider.transform.position.z).ThenByDescending(c => c.order)
                .Select(c => c.collider.GetComponentInParent<IPointerDownHandler>())
                .FirstOrDefault(h => h != null);
            target?.OnPointerDown(new PointerEventData());
        }
    }
}
