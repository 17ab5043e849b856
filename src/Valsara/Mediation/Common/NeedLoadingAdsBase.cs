using System.Collections.Generic;
using UnityEngine;

namespace Valsara.Mediation.Common
{
    /// <summary>
    /// Base of the ad clients whose loads a screen follows. It keeps the loaders that were added and
    /// runs their StartLoading or EndLoading when the subclass reports a load.
    /// </summary>
    public abstract class NeedLoadingAdsBase : MonoBehaviour
    {
        private readonly List<LoadingExecutorActions> loaders = new List<LoadingExecutorActions>();

        public abstract bool IsLoaded();

        public void AddLoader(LoadingExecutorActions actions)
        {
            loaders.Add(actions);
        }

        public void RemoveLoader(LoadingExecutorActions actions)
        {
            loaders.Remove(actions);
        }

        protected void StartLoading()
        {
            foreach (var loader in loaders)
            {
                loader.StartLoading?.Invoke();
            }
        }

        protected void EndLoading()
        {
            foreach (var loader in loaders)
            {
                loader.EndLoading?.Invoke();
            }
        }
    }
}
