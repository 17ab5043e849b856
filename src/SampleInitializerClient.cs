/*
 * An initializer client that completes immediately by invoking the callback, if one is given.
 */
using System;
using UnityEngine;

using Valsara.Mediation.Common;

public sealed class SampleInitializerClient : MonoBehaviour, IInitializeClient
{
    public void Initialize(Action initializedAction)
    {
        initializedAction?.Invoke();
    }
}
