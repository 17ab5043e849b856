// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: the GameObject link, component look-ups,
// the enabled flag, and StandInDescribe (what a renderer would show, for the host's `show`).
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject. Lifecycle state (Awake/OnEnable/Start done) is kept here for the loop.
    /// </summary>
    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool Started;
        internal bool EnabledCalled;

        public GameObject gameObject => Owner;

        public Transform transform => Owner?.transform;

        internal override string GetName() => Owner != null ? Owner.name : base.GetName();

        internal override void SetName(string value)
        {
            if (Owner != null) Owner.name = value;
            else base.SetName(value);
        }

        /// <summary>What a renderer would show for this component (host `show`); null when nothing.</summary>
        public virtual string StandInDescribe() => null;

        #region Look-ups

        public T GetComponent<T>() => Owner.GetComponent<T>();

        public T[] GetComponents<T>() => Owner.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive) =>
            Owner.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Owner.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        #endregion
    }

    /// <summary>
    /// A component that can be enabled or disabled; OnEnable/OnDisable follow the flag while active.
    /// </summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (Owner != null && !IsDestroyed && Owner.activeInHierarchy && Awoken)
                {
                    if (value) StandInLifecycle.Enable(this);
                    else StandInLifecycle.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled => !IsDestroyed && isEnabled && Owner != null && Owner.activeInHierarchy;
    }
}
