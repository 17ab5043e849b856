// Stand-in for UnityEngine.GameObject: a named node holding components, with active state and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene (or prefab asset) object. Components are kept in order; the first one is the Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool isActiveSelf;

        /// <summary>Part of a loaded prefab asset: outside the scene, never active in the hierarchy.</summary>
        internal bool IsAsset;

        internal bool KeepOnLoad;

        #region Constructors

        public GameObject(string name) : this(name, false, false) => isActiveSelf = true;

        /// <summary>A new object with the components added in order (each Awake runs while adding).</summary>
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        /// <summary>Object built by the cloner or the prefab loader, inactive until they finish.</summary>
        internal GameObject(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            IsAsset = asset;
            Attach(rectTransform ? new RectTransform() : new Transform());
            StandInLoop.Objects.Add(this);
        }

        #endregion

        #region State

        public GameObject gameObject => this;

        public Transform transform => (Transform)Components[0];

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => isActiveSelf;

        /// <summary>Active itself and every ancestor active; a prefab asset never is.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; g != null; g = g.transform.ParentObject)
                    if (!g.isActiveSelf || g.IsAsset || g.IsDestroyed) return false;
                return true;
            }
        }

        /// <summary>Active itself and every ancestor active, prefab assets included.</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (GameObject g = this; g != null; g = g.transform.ParentObject)
                    if (!g.isActiveSelf) return false;
                return true;
            }
        }

        /// <summary>OnEnable/OnDisable (and a first Awake) follow the change of activeInHierarchy.</summary>
        public void SetActive(bool value)
        {
            if (isActiveSelf == value) return;
            bool was = activeInHierarchy;
            isActiveSelf = value;
            StandInLifecycle.HierarchyChanged(this, was);
        }

        internal void SetActiveQuiet(bool value) => isActiveSelf = value;

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component (after the ones it requires); their Awake/OnEnable run now when active.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddQuiet(componentType, true);
            if (activeInHierarchy)
                foreach (Component added in Components.Where(x => !x.Awoken).ToArray()) StandInLifecycle.AwakeAndEnable(added);
            return c;
        }

        internal Component AddQuiet(Type type, bool withRequired)
        {
            if (withRequired) AddRequired(type);
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform rt) return rt;
                var rect = new RectTransform();
                rect.TakeOver(transform);
                Components[0] = rect;
                rect.Owner = this;
                return rect;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        /// <summary>Adds the components the type's [RequireComponent]s name, when missing.</summary>
        internal void AddRequired(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (req.Type != null && GetComponent(req.Type) == null) AddQuiet(req.Type, true);
        }

        private void Attach(Component c)
        {
            c.Owner = this;
            Components.Add(c);
            StandInLoop.Components.Add(c);
        }

        public T GetComponent<T>() => Live().OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => Live().FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => Live().OfType<T>().ToArray();

        /// <summary>This object's and its descendants' components, depth first; inactive ones skipped by default.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.ActiveInTree) return;
            found.AddRange(g.Live().OfType<T>());
            foreach (Transform child in g.transform.Children)
                Collect(child.gameObject, includeInactive, found);
        }

        private IEnumerable<Component> Live() => Components.Where(c => !c.IsDestroyed);

        #endregion
    }
}
