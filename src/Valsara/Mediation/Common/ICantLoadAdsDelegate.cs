/*
 * Declares three parameterless events and four methods for starting, ending, cancelling and
 * rewarding when ads cannot load.
 */
using System;

namespace Valsara.Mediation.Common
{
    public interface ICantLoadAdsDelegate
    {
        event Action OnCantLoadAds;
        event Action OnCancelCantLoadAds;
        event Action OnAdStarted;

        void RewordedForCantLoadAds();
        void StartLoadingForCantLoadAds();
        void EndLoadingForCantLoadAds();
        void CancelCantLoadAds();
    }
}
