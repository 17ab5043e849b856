using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short-lived texts (such as a payout) over a point of the room. Texts are pooled UI
/// texts on the canvas; each rises a little and goes back to the pool after SHOW_DURATION.
/// </summary>
public sealed class FieldTextProvider : MonoBehaviour
{
    static readonly float SHOW_DURATION = 1f;
    static readonly float RISE_HEIGHT = 0.3f;

    [SerializeField] Text textPrefab;
    [SerializeField] Canvas canvas;

    Camera cam;
    ObjectPool<Text> pool;

    void Awake()
    {
        cam = Camera.main;
        pool = new ObjectPool<Text>(textPrefab, transform);
    }

    void OnDestroy()
    {
        pool.Dispose();
    }

    /// <summary>
    /// Shows <paramref name="message"/> at a world position of the main camera's view.
    /// </summary>
    public void Show(string message, Vector3 worldPos)
    {
        var text = pool.Spawn();
        // The first copies are made from the hidden template, so they start hidden too.
        text.gameObject.SetActive(true);
        text.text = message;

        // Through viewport space, from the main camera to the canvas camera (as CoinSpawner does
        // the other way round).
        var pos = canvas.worldCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(worldPos));
        text.transform.position = pos;

        text.transform.DOMoveY(pos.y + RISE_HEIGHT, SHOW_DURATION)
        .OnComplete(() => pool.Despawn(text));
    }
}
