using UnityEngine;

namespace Valsara
{
    public static class Utils
    {
        /// <summary>
        /// The main camera's visible width and height in world units, on the plane z = 0.
        /// </summary>
        public static Vector2 ScreenSizeToWorlodPos()
        {
            var cam = Camera.main;
            var depth = -cam.transform.position.z;
            return cam.ViewportToWorldPoint(new Vector3(1, 1, depth)) - cam.ViewportToWorldPoint(new Vector3(0, 0, depth));
        }
    }
}
