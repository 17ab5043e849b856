// Stand-in for UnityEngine.Events (UnityAction, UnityAction<T0>, UnityEventBase, UnityEvent, UnityEvent<T0>):
// listener lists that Button.onClick and InputField.onValueChanged hand out.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A listener without arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A listener with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Ordered list of listeners. The same listener may be added twice; removal uses delegate equality
    /// (same target and method) and drops one registration, a missing one is ignored.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        internal void AddDelegate(Delegate call)
        {
            if (call != null) listeners.Add(call);
        }

        internal void RemoveDelegate(Delegate call)
        {
            int index = listeners.LastIndexOf(call);
            if (index >= 0) listeners.RemoveAt(index);
        }

        /// <summary>Listeners as they are when the event is raised (changes during Invoke take effect next time).</summary>
        internal Delegate[] Snapshot() => listeners.ToArray();
    }

    /// <summary>An event without arguments (Button.onClick).</summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);

        public void RemoveListener(UnityAction call) => RemoveDelegate(call);

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    /// <summary>An event with one argument (InputField.onValueChanged).</summary>
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
