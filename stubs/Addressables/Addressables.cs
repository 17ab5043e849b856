// Stand-in for UnityEngine.AddressableAssets.Addressables: loads `AddressableAssets/<address>.asset`
// next to the running assemblies, completing on the engine's next tween step (a later frame).
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    /// <summary>Asynchronous loading of assets by address.</summary>
    public static class Addressables
    {
        private static readonly List<Action> Pending = new List<Action>();

        static Addressables()
        {
            StandInLoop.TweenStep += _ =>
            {
                Action[] due = Pending.ToArray();
                Pending.Clear();
                foreach (Action load in due) load();
            };
            StandInLoop.Unloading += Pending.Clear;
        }

        /// <summary>Starts loading the asset at the address; a missing one fails with a logged error.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var handle = new AsyncOperationHandle<TObject>();
            Pending.Add(() =>
            {
                if (StandInAssets.LoadFile(typeof(TObject), "AddressableAssets/" + key + ".asset") is TObject found)
                    handle.Result = found;
                else Debug.LogError($"Addressables: no asset at address '{key}'");
                handle.IsDone = true;
            });
            return handle;
        }
    }
}
