using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Area where coins rest until collected. Coins stack here, and a pointer press or reaching 13
/// coins starts collection. Collection plays a sound and sends one coin per frame, newest first, on
/// its collect path.
/// </summary>
public sealed class CoinDropArea : MonoBehaviour, IPointerDownHandler
{
    const int AUTO_COLLECTED_COIN_LENGTH = 13;
    const int COLLIDER_OVERLAP_TRY_COUNT = 7;

    [SerializeField] Collider2D collider2d;

    readonly Stack<Coin> coins = new Stack<Coin>();
    public int Count { get { return coins.Count; } }

    public void AddCoin(Coin coin)
    {
        // A coin already held is ignored, so it cannot be queued twice.
        if (!coins.Contains(coin))
        {
            coins.Push(coin);
            if (Count >= AUTO_COLLECTED_COIN_LENGTH)
            {
                // Passing null works because OnPointerDown never reads the event.
                OnPointerDown(null);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Count > 0)
        {
            StartCoroutine(CollectedAnimationCo());
        }
    }

    IEnumerator CollectedAnimationCo()
    {
        SoundManager.PlaySE("add_money");
        while (coins.Count > 0)
        {
            var coin = coins.Pop();
            coin.CollectedCoin();
            // Yielding spreads departures over frames, one coin per frame.
            yield return null;
        }
    }

    public Vector3 GetPos()
    {
        var bounds = collider2d.bounds;
        var min = bounds.min;
        var max = bounds.max;
        var vec = Vector3.zero;

        // Up to seven random points in the bounding box are tried. The first inside the collider
        // shape is kept, and if none is, the last sample is returned even when it lies outside the
        // shape.
        for (var i = COLLIDER_OVERLAP_TRY_COUNT; i > 0; i--)
        {
            vec = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), 0);
            if (collider2d.OverlapPoint(vec)) { break; }
        }

        return vec;
    }

    void Reset()
    {
        collider2d = GetComponent<Collider2D>();
    }
}
