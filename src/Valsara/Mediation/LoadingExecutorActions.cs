using System;

namespace Valsara.Mediation
{
    /// <summary>
    /// Pair of callbacks a screen hands to an ad client: StartLoading runs when the client starts
    /// loading an ad, EndLoading when the load has ended. Either may be null.
    /// </summary>
    public sealed class LoadingExecutorActions
    {
        public Action StartLoading;
        public Action EndLoading;
    }
}
