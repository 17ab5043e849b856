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
        /// Starts a coroutine: it runs at once up to its first yield, then resumes from the loop.
        /// Returns null (and logs an error) when the GameObject is inactive, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (IsDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }
    }
}
