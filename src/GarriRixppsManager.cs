/*
 * A hidden singleton, kept across scenes, that loads GarriRixppsData once through Addressables and
 * passes its Contents to callers. LoadDatas creates the manager on first use. Each request then
 * waits in a coroutine until the load has set loadedData.
 */
using UnityEngine;

using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using System.Collections;
using System;

public sealed class GarriRixppsManager : MonoBehaviour
{
    private const string ADDRESSABLE_DATA_PATH = "GarriRixppsServerData";

    private static GarriRixppsManager instance;

    private GarriRixppsData loadedData;

    public static void Initialize()
    {
        if (instance == null)
        {
            // Created from code rather than a prefab, and the Addressables load starts
            // immediately.
            instance = new GameObject(nameof(GarriRixppsManager)).AddComponent<GarriRixppsManager>();
            DontDestroyOnLoad(instance.gameObject);
            instance.LoadDataFromServer();
        }
    }

    public static void LoadDatas(Action<GarriRixppsDataContent[]> appdatasAction)
    {
        Initialize();
        instance.LoadDatasInternal(appdatasAction);
    }

    private void LoadDatasInternal(Action<GarriRixppsDataContent[]> appdatasAction)
    {
        // Each caller gets its own waiting coroutine, and the callback receives the same shared
        // Contents array.
        StartCoroutine(WaitForLoadData(() =>
        {
            appdatasAction(this.loadedData.Contents);
        }));
    }

    private IEnumerator WaitForLoadData(Action action)
    {
        // When the data are already loaded, the action runs synchronously inside StartCoroutine.
        // Otherwise the loop polls once per frame.
        while (loadedData == null)
        {
            yield return null;
        }
        action();
    }
    #region Newly
    private void LoadDataFromServer()
    {
        StartCoroutine(LoadDataFromServerCo());
    }

    private IEnumerator LoadDataFromServerCo()
    {
        AsyncOperationHandle<GarriRixppsData> op = Addressables.LoadAssetAsync<GarriRixppsData>(ADDRESSABLE_DATA_PATH);
        yield return op;
        // Set only after the operation completes, which releases all waiting callers in the
        // following frame.
        loadedData = op.Result;
    }
    #endregion
}
