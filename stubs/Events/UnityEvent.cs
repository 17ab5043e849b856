// Stand-in for UnityEngine.Events (UnityAction, UnityAction<T0>, UnityEvent, UnityEvent<T0>): listener lists
// that Button.onClick and InputField.onValueChanged hand out.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners called in the order they were added, as they were when Invoke began. The same listener may
    /// be added twice; removal uses delegate equality (same target and method) and drops one registration,
    /// a missing one is ignored.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call)
        {
            int index = listeners.LastIndexOf(call);
            if (index >= 0) listeners.RemoveAt(index);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    /// <summary>An event with one argument; listeners called in the order they were added.</summary>
    public abstract class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
