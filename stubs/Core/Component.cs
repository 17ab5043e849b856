// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: the GameObject link, component look-ups,
// the enabled flag, and StandInDescribe (what a renderer would show, for the host's `show`).
using System;
using System.Collections.Generic;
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

        public Component GetComponent(Type type) => Owner.GetComponent(type);

        public T[] GetComponents<T>() => Owner.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            Owner.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Owner.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => Owner.GetComponentInParent<T>();

        #endregion
    }

    /// <summary>
    /// A component that can be enabled or disabled; OnEnable/OnDisable follow the flag while active.
    /// </summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>Enabled behaviours get Start, Update, OnEnable.</summary>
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
