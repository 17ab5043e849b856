// Stand-in for the engine's player loop (host-facing): runs frames, unloads everything, feeds input,
// screen size, data path and application settings, and finds scene objects for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The loop. One frame: Time.deltaTime, input, Start for new components,
    /// Update, coroutines (null / WaitForSeconds / async operations), tweens, WaitForEndOfFrame
    /// coroutines, then pending Destroys.
    /// </summary>
    public static class StandInLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        private static readonly List<Object> PendingDestroy = new List<Object>();

        public static int FrameCount { get; private set; }

        /// <summary>True inside a frame until the end-of-frame phase starts.</summary>
        internal static bool BeforeEndOfFrame { get; private set; }

        /// <summary>Once per frame with Time.deltaTime, after coroutines (DOTween, web and Addressables stand-ins).</summary>
        internal static event Action<float> TweenStep;

        /// <summary>Raised by UnloadAll after the objects are gone (stand-ins with static state reset).</summary>
        internal static event Action Unloading;

        #region Frames

        public static void Frame()
        {
            FrameCount++;
            BeforeEndOfFrame = true;
            Time.Advance(FrameTime);
            Input.NextFrame();
            StandInLifecycle.RunStarts();
            StandInLifecycle.RunUpdates();
            Coroutine.Tick(false);
            TweenStep?.Invoke(Time.deltaTime);
            BeforeEndOfFrame = false;
            Coroutine.Tick(true);
            for (int round = 0; round < 8 && PendingDestroy.Count > 0; round++)
            {
                Object[] doomed = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object o in doomed) StandInLifecycle.Destroy(o);
            }
            Objects.RemoveAll(o => o.IsDestroyed);
            Components.RemoveAll(c => c.IsDestroyed);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-6);
            for (int i = 0; i < frames; i++) Frame();
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !PendingDestroy.Contains(obj)) PendingDestroy.Add(obj);
        }

        #endregion

        #region Host control

        /// <summary>
        /// Destroys every object at once (DontDestroyOnLoad ones too), clears coroutines, pending input and
        /// asset caches, raises Unloading, and resets Screen, Time and the language.
        /// </summary>
        public static void UnloadAll()
        {
            foreach (GameObject root in SceneRoots().ToArray()) StandInLifecycle.Destroy(root);
            foreach (Object o in Objects) o.IsDestroyed = true;
            foreach (Component c in Components) c.IsDestroyed = true;
            Objects.Clear();
            Components.Clear();
            PendingDestroy.Clear();
            Coroutine.Running.Clear();
            StandInAssets.ClearCache();
            Input.Reset();
            Screen.Reset();
            Time.Reset();
            Application.systemLanguage = SystemLanguage.English;
            FrameCount = 0;
            Unloading?.Invoke();
        }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod(BeforeSceneLoad)] static methods of the assembly (the only load type here).</summary>
        public static void RunBeforeSceneLoad(Assembly asm)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            foreach (Type type in asm.GetTypes())
            foreach (MethodInfo m in type.GetMethods(flags))
                if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                    m.Invoke(null, null);
        }

        /// <summary>Pointer (mouse / first touch) state for the following frames, in screen pixels.</summary>
        public static void SetPointer(Vector3 screenPosition, bool pressed) => Input.SetPointer(screenPosition, pressed);

        public static void SetScreen(int width, int height) => Screen.Set(width, height);

        /// <summary>Sets Application.persistentDataPath (creating it) and reloads PlayerPrefs from it.</summary>
        public static void SetDataPath(string dir)
        {
            Application.SetDataPath(dir);
            PlayerPrefs.Reload();
        }

        public static void SetApplication(string companyName, string productName, string identifier, string version) =>
            Application.Set(companyName, productName, identifier, version);

        /// <summary>Application.systemLanguage (reset to English by UnloadAll).</summary>
        public static void SetLanguage(SystemLanguage language) => Application.systemLanguage = language;

        /// <summary>Sends OnApplicationPause(paused) to every component of the active objects.</summary>
        public static void ApplicationPause(bool paused) => StandInLifecycle.Broadcast("OnApplicationPause", paused);

        public static void ApplicationQuit() => StandInLifecycle.Broadcast("OnApplicationQuit");

        #endregion

        #region Scene queries

        /// <summary>Root GameObjects in the scene (not prefab assets, not destroyed), in creation order.</summary>
        public static IEnumerable<GameObject> SceneRoots() =>
            Objects.Where(g => !g.IsDestroyed && !g.IsAsset && g.transform.ParentObject == null).ToList();

        /// <summary>"Root/Child/Grandchild" by names, inactive objects included; null if none.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject root in SceneRoots())
            {
                if (root.name != rootName) continue;
                if (slash < 0) return root;
                Transform t = root.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        #endregion
    }
}
