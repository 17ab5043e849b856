// Stand-in for UnityEngine.Input: the mouse (or first touch) fed by the host through StandInLoop.SetPointer.
namespace UnityEngine
{
    /// <summary>Pointer state of the current frame; only button 0 exists.</summary>
    public static class Input
    {
        private static Vector3 pendingPosition;
        private static bool pendingPressed, pressed, wasPressed;

        /// <summary>Pointer position in screen pixels (origin bottom-left).</summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;

        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        internal static void SetPointer(Vector3 position, bool isPressed)
        {
            pendingPosition = position;
            pendingPressed = isPressed;
        }

        internal static void NextFrame()
        {
            wasPressed = pressed;
            pressed = pendingPressed;
            mousePosition = pendingPosition;
        }

        internal static void Reset()
        {
            pendingPosition = mousePosition = Vector3.zero;
            pendingPressed = pressed = wasPressed = false;
        }
    }
}
