// Stand-in for UnityEngine.Camera: orthographic or perspective projection with Unity's point conversions.
// The camera looks along +z (transforms do not rotate here); aspect = Screen.width / Screen.height.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A camera. Viewport (0..1, origin bottom-left; z = distance along the view) and screen pixels.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float farClipPlane { get; set; } = 1000f;

        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>First enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main =>
            StandInLoop.Components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");

        /// <summary>Half the view's height at the distance along the view.</summary>
        private float HalfHeight(float distance) =>
            orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x * 2f - 1f) * w, eye.y + (position.y * 2f - 1f) * h, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float distance = position.z - eye.z;
            float h = HalfHeight(distance), w = h * aspect;
            return new Vector3((position.x - eye.x) / (2f * w) + 0.5f, (position.y - eye.y) / (2f * h) + 0.5f, distance);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public override string StandInDescribe() =>
            $"camera {(orthographic ? "orthographic" : "perspective")} size {orthographicSize:0.###} fov {fieldOfView:0.###}";
    }
}
