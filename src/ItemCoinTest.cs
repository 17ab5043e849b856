/*
 * Test behaviour that calls spawner.Load(5000) at start, then calls spawner.Spawn(100) each time
 * GameData.ProgressData raises OnUpdateCoin. It unsubscribes in OnDisable.
 */
using static SaveManager;
using UnityEngine;

/// <summary>
/// コインを増やすアイテムのテスト
/// </summary>
public sealed class ItemCoinTest : MonoBehaviour
{
    [SerializeField]
    private CoinSpawner spawner = default;

    void Start()
    {
        spawner.Load(5000);
        GameData.ProgressData.OnUpdateCoin += OnUpdateCoin;
    }

    private void OnDisable()
    {
        GameData.ProgressData.OnUpdateCoin -= OnUpdateCoin;
    }

    /// <summary>
    /// コインを生成
    /// </summary>
    void OnUpdateCoin()
    {
        spawner.Spawn(100);
    }
}
