// Stand-in for the engine's message dispatch: finds Awake, OnEnable, Start, Update, OnDisable, OnDestroy,
// OnApplicationPause and OnApplicationQuit by name through the whole base chain (private ones too) and
// runs them on activation, each frame and on destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Lifecycle messages of components. An exception in a message is logged (Debug.LogException) and
    /// the loop goes on, as in Unity.
    /// </summary>
    internal static class StandInLifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        #region Messages

        /// <summary>The most derived declaration of the message, private ones of base classes included.</summary>
        private static MethodInfo Message(Component c, string name)
        {
            if (Cache.TryGetValue((c.GetType(), name), out MethodInfo found)) return found;
            Type[] args = name == "OnApplicationPause" ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (Type t = c.GetType(); t != typeof(Object) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                          BindingFlags.DeclaredOnly, null, args, null);
            return Cache[(c.GetType(), name)] = found;
        }

        private static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Message(c, name);
            try
            {
                return m?.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static bool IsLive(Component c) =>
            !c.IsDestroyed && (!(c is Behaviour b) || b.enabled) && c.Owner.activeInHierarchy;

        #endregion

        #region Activation

        /// <summary>Runs activation or deactivation messages when the object's activeInHierarchy changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        /// <summary>Awake (first time) and OnEnable on every component of the tree, depth first.</summary>
        private static void Activate(GameObject go)
        {
            foreach (Component c in go.Components.ToArray())
                if (!c.IsDestroyed && go.activeInHierarchy) AwakeAndEnable(c);
            foreach (Transform child in go.transform.Children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.Awoken)
            {
                c.Awoken = true;
                Call(c, "Awake");
            }
            if (IsLive(c)) Enable(c);
        }

        /// <summary>OnDisable on the tree's enabled components; their coroutines stop.</summary>
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.Components.ToArray()) Disable(c, true);
            foreach (Transform child in go.transform.Children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (c.EnabledCalled) return;
            c.EnabledCalled = true;
            Call(c, "OnEnable");
        }

        /// <summary>OnDisable when enabled; deactivation and destruction also stop the coroutines.</summary>
        internal static void Disable(Component c, bool stopCoroutines = false)
        {
            if (stopCoroutines && c is MonoBehaviour mb) Coroutine.StopAll(mb);
            if (!c.EnabledCalled || c.IsDestroyed) return;
            c.EnabledCalled = false;
            Call(c, "OnDisable");
        }

        #endregion

        #region Frame

        /// <summary>Start (void, or IEnumerator run as a coroutine) for live components not started yet.</summary>
        internal static void RunStarts()
        {
            List<Component> all = StandInLoop.Components;
            for (int i = 0; i < all.Count; i++)
            {
                Component c = all[i];
                if (c.Started || !c.Awoken || !IsLive(c)) continue;
                c.Started = true;
                if (Call(c, "Start") is IEnumerator routine && c is MonoBehaviour mb && IsLive(c))
                    mb.StartCoroutine(routine);
            }
        }

        /// <summary>Update on every started live component, in creation order.</summary>
        internal static void RunUpdates()
        {
            List<Component> all = StandInLoop.Components;
            for (int i = 0, count = all.Count; i < count; i++)
                if (all[i].Started && Message(all[i], "Update") != null && IsLive(all[i])) Call(all[i], "Update");
        }

        /// <summary>The message (OnApplicationPause / OnApplicationQuit) to every component of the active objects.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in StandInLoop.Components.ToArray())
                if (!c.IsDestroyed && c.Awoken && c.Owner.activeInHierarchy) Call(c, message, args);
        }

        #endregion

        #region Destruction

        /// <summary>Destroys at once: a GameObject with its children (OnDisable, then OnDestroy), a component, or an asset.</summary>
        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed) return;
            if (obj is Component c)
            {
                Disable(c, true);
                if (c.Awoken) Call(c, "OnDestroy");
                c.IsDestroyed = true;
                c.Owner.Components.Remove(c);
            }
            else if (obj is GameObject root)
            {
                var tree = new List<GameObject>();
                Flatten(root, tree);
                List<Component> parts = tree.SelectMany(g => g.Components).ToList();
                parts.ForEach(part => Disable(part, true));
                foreach (Component part in parts)
                    if (part.Awoken && !part.IsDestroyed) Call(part, "OnDestroy");
                root.transform.DetachFromParent();
                foreach (GameObject g in tree) g.IsDestroyed = true;
                parts.ForEach(part => part.IsDestroyed = true);
            }
            else obj.IsDestroyed = true;
        }

        private static void Flatten(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.Children) Flatten(child.gameObject, into);
        }

        #endregion
    }
}
