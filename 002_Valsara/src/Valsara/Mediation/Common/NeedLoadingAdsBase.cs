using System.Collections.Generic;
using UnityEngine;

namespace Valsara.Mediation.Common
{
    /// <summary>
    /// Base of the ad clients whose loads a screen follows. It keeps the loaders that were added,
    /// each once, and runs their StartLoading or EndLoading when the subclass reports a load.
    /// </summary>
    public abstract class NeedLoadingAdsBase : MonoBehaviour
    {
        private readonly List<LoadingExecutorActions> loaders = new List<LoadingExecutorActions>();

        public abstract bool IsLoaded();

        public void AddLoader(LoadingExecutorActions actions)
        {
            if (actions != null && !loaders.Contains(actions))
            {
                loaders.Add(actions);
            }
        }

        public void RemoveLoader(LoadingExecutorActions actions)
        {
            loaders.Remove(actions);
        }

        protected void StartLoading()
        {
            // A copy, so a loader may remove itself from inside its callback.
            foreach (var loader in loaders.ToArray())
            {
                loader.StartLoading?.Invoke();
            }
        }

        protected void EndLoading()
        {
            foreach (var loader in loaders.ToArray())
            {
                loader.EndLoading?.Invoke();
            }
        }
    }
}
