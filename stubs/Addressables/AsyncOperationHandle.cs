// Stand-in for UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T> (Addressables):
// a yieldable handle on a load that finishes later.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>Handle of an asynchronous load; as an IEnumerator it runs until the load is done.</summary>
    public sealed class AsyncOperationHandle<TObject> : IEnumerator
    {
        internal bool IsDone;

        /// <summary>The loaded asset once done (default when it failed).</summary>
        public TObject Result { get; internal set; }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset()
        {
        }
    }
}
