using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Valsara.Host
{
    /// <summary>
    /// Builder helpers for scene files. New objects are kept out of the live hierarchy (inactive) so fields can be
    /// wired before Awake; <see cref="Activate"/> wakes them in the wanted order. An object made under a parent that is
    /// not yet active stays active itself and wakes with that parent.
    /// </summary>
    public static class SceneKit
    {
        #region Objects

        /// <summary>A new empty object at local (x, y), inactive until activated (directly or through its parent).</summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            Hold(go, parent);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>Adds a component, then sets the given serialized fields on it.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            var c = go.AddComponent<T>();
            foreach (var (field, value) in fields) Set(c, field, value);
            return c;
        }

        /// <summary>Sets a serialized field (or a stand-in component's property) by name.</summary>
        public static void Set(object target, string field, object value) => StandInAssets.SetField(target, field, value);

        /// <summary>Resources.Load; throws when the asset is missing so a scene never builds half-wired.</summary>
        public static T Load<T>(string resourcesPath) where T : UnityEngine.Object
        {
            var asset = Resources.Load<T>(resourcesPath);
            if (asset == null) throw new InvalidOperationException($"missing resource {typeof(T).Name} '{resourcesPath}'");
            return asset;
        }

        /// <summary>A copy of the prefab at local (x, y) (its z kept), inactive until activated.</summary>
        public static GameObject Place(string prefabPath, GameObject parent, float x = 0, float y = 0)
        {
            var prefab = Load<GameObject>(prefabPath);
            GameObject copy;
            if (parent != null && !parent.activeInHierarchy)
            {
                copy = UnityEngine.Object.Instantiate(prefab, parent.transform);
            }
            else
            {
                // Instantiated under an inactive holder, so no Awake runs before the copy is wired.
                var holder = new GameObject("holder");
                holder.SetActive(false);
                copy = UnityEngine.Object.Instantiate(prefab, holder.transform);
                copy.SetActive(false);
                copy.transform.SetParent(parent != null ? parent.transform : null, false);
                UnityEngine.Object.DestroyImmediate(holder);
            }
            copy.name = prefab.name;
            copy.transform.localPosition = new Vector3(x, y, copy.transform.localPosition.z);
            return copy;
        }

        /// <summary>SetActive(true) on each object in order: their Awakes run in that order.</summary>
        public static void Activate(params GameObject[] roots)
        {
            foreach (var go in roots) go.SetActive(true);
        }

        /// <summary>Inactive as a root or under a live parent; active (waking with the parent) under a sleeping one.</summary>
        private static void Hold(GameObject go, GameObject parent)
        {
            if (parent == null || parent.activeInHierarchy) go.SetActive(false);
            // Local values stay as written (Unity's scene semantics), not the world scale.
            if (parent != null) go.transform.SetParent(parent.transform, false);
        }

        #endregion

        #region UI

        /// <summary>A Button with an Image and a child "Text" showing <paramref name="label"/>.</summary>
        public static Button Button(GameObject parent, string name, string label, float x = 0, float y = 0)
        {
            var go = UiObj(name, parent, x, y);
            var button = Add<Button>(go, ("image", go.AddComponent<Image>()));
            Text(go, "Text", label);
            return button;
        }

        /// <summary>A Text object.</summary>
        public static Text Text(GameObject parent, string name, string text = "", float x = 0, float y = 0) =>
            Add<Text>(UiObj(name, parent, x, y), ("text", text));

        /// <summary>An InputField with an Image and a child "Text" that shows its text.</summary>
        public static InputField InputField(GameObject parent, string name, string text = "", float x = 0, float y = 0)
        {
            var go = UiObj(name, parent, x, y);
            go.AddComponent<Image>();
            var field = go.AddComponent<InputField>();
            field.textComponent = Text(go, "Text");
            field.text = text;
            return field;
        }

        /// <summary>An object with a RectTransform, as UI elements have.</summary>
        private static GameObject UiObj(string name, GameObject parent, float x, float y)
        {
            var go = Obj(name, parent, x, y);
            go.AddComponent<RectTransform>();
            return go;
        }

        #endregion

        #region Common frame

        /// <summary>The frame every scene has: camera, canvas, event system and the AppManager wired to them.</summary>
        public sealed class Common
        {
            public GameObject Camera, Canvas, EventSystem, AppManager;
            public Canvas CanvasComponent;
        }

        /// <summary>
        /// "Main Camera" (orthographic, size 5, tagged MainCamera, at z -10), "Canvas" (sized to the screen and scaled
        /// to the camera's view, worldCamera set), "EventSystem" and "AppManager" wired to both; none active yet.
        /// </summary>
        public static Common CreateCommon()
        {
            const float size = 5f;
            var common = new Common { Camera = Obj("Main Camera") };
            common.Camera.tag = "MainCamera";
            common.Camera.transform.position = new Vector3(0, 0, -10);
            var cam = Add<Camera>(common.Camera, ("orthographic", true), ("orthographicSize", size));

            common.Canvas = Obj("Canvas");
            var rect = Add<RectTransform>(common.Canvas, ("sizeDelta", new Vector2(Screen.width, Screen.height)));
            rect.localScale = Vector3.one * (2 * size / Screen.height);
            common.CanvasComponent = Add<Canvas>(common.Canvas, ("worldCamera", cam));

            common.EventSystem = Obj("EventSystem");
            var events = Add<EventSystem>(common.EventSystem);

            common.AppManager = Obj("AppManager");
            Add<AppManager>(common.AppManager, ("TargetCanvas", common.CanvasComponent), ("TargetEventSystem", events));
            return common;
        }

        #endregion
    }
}
