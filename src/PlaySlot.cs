using System;
using UnityEngine;

/// <summary>
/// A slot in the room. While a chara plays with its item it pays the item's coins at a fixed
/// interval, shown as a floating text and a coin particle.
/// </summary>
public class PlaySlot : ItemSlot, ISpeedUpContent
{
    static readonly Vector3 TEXT_OFFSET = new Vector3(0, 0.5f, 0);

    public event Action<long> OnCoinAnime = coin => { };

    #region UnityInspecter Fields

    [SerializeField]
    private ParticleSystem coinParticle;

    #endregion

    #region Fields

    private FieldTextProvider textProvider;
    private SpeedUpManager speedUpManager;

    private bool isAddingCoin;
    private float coinInterval;
    private long coinValue;
    private float elapsed;

    #endregion

    #region Methods

    public void SetTextProvider(FieldTextProvider provider)
    {
        textProvider = provider;
    }

    /// <summary>
    /// Pays <paramref name="coin"/> every <paramref name="interval"/> seconds until
    /// StopCoinParticle. A speed-up shortens the interval by its current speed.
    /// </summary>
    public void StartAddCoin(float interval, long coin)
    {
        coinInterval = interval;
        coinValue = coin;
        elapsed = 0f;
        isAddingCoin = true;
        coinParticle.Play();
    }

    public void StopCoinParticle()
    {
        isAddingCoin = false;
        coinParticle.Stop();
    }

    private void Update()
    {
        if (!isAddingCoin)
        {
            return;
        }

        elapsed += Time.deltaTime * speedUpManager.CurrentSpeed;
        if (elapsed >= coinInterval)
        {
            elapsed -= coinInterval;

            textProvider.Show("+" + GameDefine.ConvertToCoinString(coinValue), GetPos() + TEXT_OFFSET);
            OnCoinAnime(coinValue);
        }
    }

    #endregion

    #region ISpeedUpContent

    public void SetSpeedUpManager(SpeedUpManager manager)
    {
        speedUpManager = manager;
    }

    #endregion
}
