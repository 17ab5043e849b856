/*
 * Coin placed on the stage. It keeps its value and its owning spawner, drops in with a bounce, and
 * when collected flies on a curved path to the spawner's collected position. The spawner then
 * credits it and returns it to the pool.
 */
using UnityEngine;
using DG.Tweening;

public sealed class Coin : MonoBehaviour
{
    [SerializeField] Transform parent;

    Tweener tweener;
    CoinSpawner spawner;

    /// <summary>
    /// コインの価値
    /// </summary>
    public long CoinValue { get; private set; }

    public void Initialize(long coin, CoinSpawner spawner)
    {
        CoinValue = coin;
        this.spawner = spawner;
    }

    public Tweener StartDrop()
    {
        // From() reverses the tween: the coin starts at world Y 1.0 and bounces down to where it
        // was placed.
        tweener = transform.DOMoveY(1.0f, 0.5f)
        .From()
        .SetEase(Ease.OutBounce);

        return tweener;
    }

    public void CollectedCoin()
    {
        // A drop still in progress is killed so it does not fight the collect path.
        if(tweener != null && tweener.IsActive())
        {
            tweener.Kill();
        }

        var collectedPos = spawner.GetCollectedPos();
        // The bend point sits 50–65% of the way to the target and is pushed 0.5–1 unit to a random
        // side, curving the Catmull-Rom path.
        var middlePos = Vector3.Lerp(transform.position, collectedPos, Random.Range(0.5f, 0.65f));
        middlePos.x += Random.Range(1.0f, 0.5f) * (Random.Range(0, 2) == 0 ? 1 : -1);

        transform.DOPath(new Vector3[] { middlePos, collectedPos }, Random.Range(0.5f, 0.6f), PathType.CatmullRom, PathMode.Full3D, 10)
        .OnComplete(() =>
        {
            // The value is credited only after the flight ends.
            spawner.CollectedCoin(this);
        });
    }

    void Reset()
    {
        parent = transform;
    }
}
