/*
 * Creates, places and collects coins and keeps the saved uncollected-coin total in step. Spawn
 * adds income to a pending stack, and Update drops the stack as one coin worth all of it, at most
 * once every three seconds. At start, saved uncollected coins are split into a few coins placed
 * without a drop. Each coin goes to the drop area holding the fewest coins. When a coin's flight
 * ends, CollectedCoin moves its value from uncollected to earned and pools the coin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class CoinSpawner : MonoBehaviour
{
    public event Action<CoinDropArea, Coin> OnCreateCoin = (_a, _b) => { };
    public event Action OnCollectedCoin = () => { };
    const float CREATE_INTERVAL = 3f;

    [SerializeField] Coin coinPrefab;
    [SerializeField] CoinDropArea[] dropAreas;
    [SerializeField] RectTransform collectedPosUI;
    [SerializeField] Canvas canvas;

    long stackCoin;
    /// <summary>
    /// Starts at 0, so the first pending stack drops on the next frame. Later drops wait the rest
    /// of the 3s, which only counts down while coins are pending.
    /// </summary>
    float createInterval;
    Camera cam;
    Vector3 collectedPos;
    string priceTxt = string.Empty;
    ObjectPool<Coin> pool;

    void Awake()
    {
        cam = Camera.main;
        pool = new ObjectPool<Coin>(coinPrefab, transform);
    }

    IEnumerator Start()
    {
        // Waiting to the end of the frame lets the UI lay out before its position is converted to
        // world space.
        yield return new WaitForEndOfFrame();
        UpdateCollectedPos();

        Load(SaveManager.GameData.ProgressData.UserNotCollectedCoin);
    }

    void Update()
    {
        if (stackCoin > 0)
        {
            createInterval -= Time.deltaTime;
            if (createInterval <= 0)
            {
                SoundManager.PlaySE("drop_down_money");
                // The whole stack becomes a single coin: three Spawn(100) calls between drops
                // produce one coin worth 300.
                Create(stackCoin);
                stackCoin = 0;
                createInterval = CREATE_INTERVAL;
            }
        }
    }

    void OnDestroy()
    {
        pool.Dispose();
    }

    public Vector3 GetCollectedPos()
    {
        UpdateCollectedPos();
        return collectedPos;
    }

    void UpdateCollectedPos()
    {
        var priceTmpTxt = GameDefine.ConvertToCoinString(SaveManager.GameData.ProgressData.UserCoin);
        // The position is recomputed only when the formatted total changes length, because only
        // then does the label's width move its center.
        if (priceTxt.Length != priceTmpTxt.Length)
        {
            priceTxt = priceTmpTxt;

            var posUI = collectedPosUI.position;
            var corners = new Vector3[4];
            collectedPosUI.GetWorldCorners(corners);
            // Shifts the UI point from the pivot to the horizontal center. With pivot.x 0 and
            // width 2, x moves by +1.
            posUI.x += Mathf.Abs(corners[0].x - corners[3].x) * (0.5f - collectedPosUI.pivot.x);

            // UI world space goes to viewport coordinates through the canvas camera, then to stage
            // world space through the main camera. Z is zeroed to keep coins on the 2D plane.
            var viewPos = canvas.worldCamera.WorldToViewportPoint(posUI);
            var worldPos = cam.ViewportToWorldPoint(viewPos);
            worldPos.z = 0;
            collectedPos = worldPos;
        }
    }

    public void Load(long coin)
    {
        if (coin <= 0) { return; }

        var coinLength = GetCoinLengthForLoad(coin);
        // Any remainder goes to the last coin: 1051 gives 3 coins of 350, 350 and 351.
        var average = coin / coinLength;
        var diff = coin % coinLength;

        for (var i = 0; i < coinLength; i++)
        {
            Create(i == coinLength - 1 ? average + diff : average, false);
        }
    }

    public void Spawn(long coin)
    {
        stackCoin += coin;
        // The save is updated at once, so pending coins survive a restart even before they drop.
        SaveManager.GameData.ProgressData.UpdateNotCollectedCoin(coin);
    }

    void Create(long coin, bool isDrop = true)
    {
        var dropArea = GetDropArea();
        var coinObj = pool.Spawn();
        coinObj.transform.position = GameDefine.ConvertToStagePos(dropArea.GetPos());
        // Must come before AddCoin: reaching 13 coins starts collection right away, and the newest
        // coin's flight uses the spawner reference.
        coinObj.Initialize(coin, this);
        dropArea.AddCoin(coinObj);
        if (isDrop)
        {
            coinObj.StartDrop();
        }
        OnCreateCoin(dropArea, coinObj);
    }

    public void CollectedCoin(Coin coin)
    {
        SaveManager.GameData.ProgressData.UpdateNotCollectedCoin(-coin.CoinValue);
        pool.Despawn(coin);
        SaveManager.GameData.ProgressData.EarnCoin(coin.CoinValue);
        OnCollectedCoin();
    }

    CoinDropArea GetDropArea()
    {
        // Ties keep the earlier area, so with equal counts the first area in the array wins. An
        // empty array throws.
        var minDropArea = dropAreas[0];
        var min = minDropArea.Count;

        for (var i = 1; i < dropAreas.Length; i++)
        {
            var dropArea = dropAreas[i];
            var cnt = dropArea.Count;
            if (cnt < min)
            {
                minDropArea = dropArea;
                min = cnt;
            }
        }
        return minDropArea;
    }

    int GetCoinLengthForLoad(long coin)
    {
        // Thresholds are strict: 100 gives 1 coin, 101 gives 2, and anything over one million
        // gives the maximum of 10.
        if (coin > 1000_000)
        {
            return 10;
        }
        else if (coin > 800_000)
        {
            return 9;
        }
        else if (coin > 500_000)
        {
            return 8;
        }
        else if (coin > 300_000)
        {
            return 7;
        }
        else if (coin > 100_000)
        {
            return 6;
        }
        else if (coin > 50_000)
        {
            return 5;
        }
        else if (coin > 10_000)
        {
            return 4;
        }
        else if (coin > 1_000)
        {
            return 3;
        }
        else if (coin > 100)
        {
            return 2;
        }
        return 1;
    }
}
