using System;

/// <summary>
/// Game rules that are tuned rather than coded, read through GameMasterData.GameSetting.
/// </summary>
[Serializable]
public class GameSceneSettings
{
    /// <summary>
    /// How far shop unlocking trails discovery: with 2, discovering item 7 unlocks shop item 5.
    /// </summary>
    public int OffsetForUnlockConditions;

    /// <summary>
    /// Welcome coins count at most this many hours away.
    /// </summary>
    public int WelcomeCoinMaxHour;

    public SpeedUpSettings SpeedUp;

    /// <summary>
    /// Seconds each walk frame of a character is shown (CharaFlipAnime.WalkSpeed).
    /// </summary>
    public float CharaWalkSpeed;

    /// <summary>
    /// Least seconds a character plays with an item (CharaFlipAnime.PlayDuration).
    /// </summary>
    public float CharaPlayDuration;

    [Serializable]
    public class SpeedUpSettings
    {
        /// <summary>
        /// Speed factor while the boost runs, shown as "x" and the value.
        /// </summary>
        public float Magnification;
        /// <summary>
        /// Boost length in seconds.
        /// </summary>
        public float Duration;
        /// <summary>
        /// Cooldown in seconds before the next boost can be watched for.
        /// </summary>
        public float WaitigForNext;
    }
}
