/*
 * Declares one Initialize method whose Action parameter is named as the completion callback.
 */
using System;

namespace Valsara.Mediation.Common
{
    public interface IInitializeClient
    {
        void Initialize(Action initializedAction);
    }
}
