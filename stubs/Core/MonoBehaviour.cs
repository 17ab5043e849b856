// Stand-in for UnityEngine.MonoBehaviour: the base of script components; starts coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Script component. Its messages (Awake, Start, Update...) are found by name by StandInLifecycle.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield, then resumes it from the loop. On an inactive
        /// object nothing runs: an error is logged and null returned.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!IsDestroyed && gameObject.activeInHierarchy) return Coroutine.Start(this, routine);
            Debug.LogError($"StartCoroutine: '{name}' is inactive");
            return null;
        }
    }
}
