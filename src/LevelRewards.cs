using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Master table of the level rewards. A level may have several rows; they share its merge_count.
/// Past the last level, GameCalc computes the rewards.
/// </summary>
[CreateAssetMenu(fileName = "LevelRewards", menuName = "ScriptableObject/LevelRewards")]
public class LevelRewards : ScriptableObject
{
    public List<Reward> Contents;

    [Serializable]
    public class Reward
    {
        public int level;
        /// <summary>
        /// Merges needed, counted from the previous level-up.
        /// </summary>
        public int merge_count;
        public GameBalanceRewardType reward_type;
        /// <summary>
        /// Coins for Coin rows; the slot id to release for MergeSlot rows.
        /// </summary>
        public long reward_value;
    }
}
