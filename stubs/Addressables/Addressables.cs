// Stand-in for UnityEngine.AddressableAssets.Addressables: loads `AddressableAssets/<address>.asset`
// next to the running assemblies, completing on the engine's next tween step (a later frame).
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    /// <summary>Asynchronous loading of assets by address.</summary>
    public static class Addressables
    {
        private static readonly List<System.Action> Pending = new List<System.Action>();

        static Addressables()
        {
            StandInLoop.TweenStep += _ =>
            {
                System.Action[] due = Pending.ToArray();
                Pending.Clear();
                foreach (System.Action load in due) load();
            };
            StandInLoop.Unloading += Pending.Clear;
        }

        /// <summary>Starts loading the asset at the address; a missing one fails with a logged error.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var operation = new StandInOperation<TObject>();
            Pending.Add(() =>
            {
                object asset = StandInAssets.LoadFile(typeof(TObject), "AddressableAssets/" + key + ".asset");
                if (!(asset is TObject found))
                {
                    Debug.LogError($"InvalidKeyException: No Location found for Key={key}");
                    found = default;
                }
                operation.Finish(found);
            });
            return new AsyncOperationHandle<TObject>(operation);
        }
    }
}
