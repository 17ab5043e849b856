// Stand-in for UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T> (Addressables):
// a yieldable handle on a load that finishes later.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>The shared state behind handles.</summary>
    internal sealed class StandInOperation<TObject>
    {
        internal bool IsDone;
        internal TObject Result;

        internal void Finish(TObject result)
        {
            Result = result;
            IsDone = true;
        }
    }

    /// <summary>Handle of an asynchronous load; as an IEnumerator it runs until the load is done.</summary>
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        private readonly StandInOperation<TObject> operation;

        internal AsyncOperationHandle(StandInOperation<TObject> operation)
        {
            this.operation = operation;
        }

        public bool IsDone => operation != null && operation.IsDone;

        /// <summary>The loaded asset once done (default when it failed).</summary>
        public TObject Result => operation != null ? operation.Result : default;

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset()
        {
        }
    }
}
