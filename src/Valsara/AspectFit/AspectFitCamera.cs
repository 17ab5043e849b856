/*
 * Keeps a camera's view covering a fixed width-to-height target, 9:16 by default, whatever the
 * screen shape. Awake builds a size or field-of-view converter that matches the camera's
 * projection, and Start writes its result back to the camera. When IsUpdateOnRuntime is set,
 * Update repeats this and rebuilds the converter whenever the projection mode flips.
 */
using System.Diagnostics;
using UnityEngine;

namespace Valsara.AspectFit
{
    [AddComponentMenu("Valsara/AspectFitCamera/Camera")]
    public sealed class AspectFitCamera : MonoBehaviour
    {
        /// <summary>
        /// Width and height of the target; converters swap them when the screen is wider than tall.
        /// </summary>
        public static readonly Vector2 DEFAULT_ASPECT = new(9f, 16f);

        [SerializeField] private Camera targetCamera;
        [SerializeField] private bool IsUpdateOnRuntime;
        private IAspectFitCamera aspectFit;
        /// <summary>
        /// Projection mode the current converter was built for, compared in Update to detect a
        /// switch.
        /// </summary>
        private bool currentOrthographic;

        private void Awake()
        {
            Initialize();
        }

        private void Start()
        {
            Apply();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void Initialize()
        {
            currentOrthographic = targetCamera.orthographic;
            // Captures the camera's current size or FOV as the baseline that results never drop
            // below.
            aspectFit = targetCamera.orthographic
                ? new ConvertToOrthographicSize(DEFAULT_ASPECT, targetCamera.orthographicSize)
                : new ConvertToFov(DEFAULT_ASPECT, targetCamera.farClipPlane, targetCamera.fieldOfView);
        }

        [Conditional("UNITY_EDITOR")]
        private void Update()
        {
            if (IsUpdateOnRuntime)
            {
                if (currentOrthographic != targetCamera.orthographic)
                {
                    Initialize();
                }

                Apply();
            }
        }

        /// <summary>
        /// カメラに計算結果を設定
        /// </summary>
        private void Apply()
        {
            if (targetCamera.orthographic)
            {
                targetCamera.orthographicSize = aspectFit.Get(targetCamera.aspect);
            }
            else
            {
                targetCamera.fieldOfView = aspectFit.Get(targetCamera.aspect);
            }
        }

        private void Reset()
        {
            targetCamera = GetComponent<Camera>();
        }
    }
}
