/*
 * Plays the default background music and, while it runs, schedules random animal sound effects
 * through SoundManager. The static Instance property lazily creates a single persistent
 * GameObject, and Play and Stop reach it through that property while also toggling the BGM
 * setting. The countdown in Update only runs while the interval is positive, so Stop halts the
 * loop by zeroing it.
 */
using UnityEngine;
using GameSoundsName;

public class BGMPlayer : MonoBehaviour
{
    private static readonly float ANIMAL_SOUNDS_INTERVAL_MIN = 10.0f;
    private static readonly float ANIMAL_SOUNDS_INTERVAL_MAX = 60.0f;
    private static BGMPlayer _Instance;
    private float CurrentAnimalSEInterval;

    private static BGMPlayer Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance =
                    new GameObject("BGMPlayer", typeof(BGMPlayer)).GetComponent<BGMPlayer>();
            }

            return _Instance;
        }
    }

    public static void Play()
    {
        SoundManager.PlayBGM(BGM.DEFAULT);
        Instance.StartAnimalLoop();

        SoundManager.BGMActve(true);
    }

    public static void Stop()
    {
        Instance.StopAnimalLoop();

        SoundManager.BGMActve(false);
    }

    #region UnityMethod

    private void Awake()
    {
        // A second copy destroys itself, so only the first instance keeps running across scenes.
        if (_Instance && _Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        _Instance = null;
    }

    private void Update()
    {
        if (this.CurrentAnimalSEInterval > 0)
        {
            this.CurrentAnimalSEInterval -= Time.deltaTime;
            if (this.CurrentAnimalSEInterval <= 0)
            {
                PlayAnimalSounds();
                SetAnimalInterval();
            }
        }
    }

    #endregion UnityMethod

    private void StartAnimalLoop()
    {
        SetAnimalInterval();
    }

    private void StopAnimalLoop()
    {
        CurrentAnimalSEInterval = 0;
    }

    private void PlayAnimalSounds()
    {
        // Random.Range with ints excludes the max, so 8 to 14 (7 of 15 values) picks a cat sound
        // and 0 to 7 (8 of 15) picks another animal.
        SoundManager.PlaySE(Random.Range(0, 15) > 7 ? ANIMALS.GetCat() : ANIMALS.GetOther());
    }

    private void SetAnimalInterval()
    {
        CurrentAnimalSEInterval = Random.Range(ANIMAL_SOUNDS_INTERVAL_MIN, ANIMAL_SOUNDS_INTERVAL_MAX);
    }
}
