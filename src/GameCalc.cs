/*
 * Random picks and reward formulas for boxes and levels. Box picks take the newest unlocked shop
 * items from save data and choose among them with weighted odds through GetRandomIndex. The chara
 * pick weights its choice by play-count stars, and LevelRewardAfterData extends the reward table
 * past its last entry. All state is read from SaveManager and GameMasterData.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameCalc
{
	/// <summary>
	/// Index 0 is a present box: 1 in 21 odds.
	/// </summary>
	private static readonly int[] PRESENT_OR_NORMAL_FOR_BOX_WEIGHTS = new int[]
	{
		1, 20
	};

	public class NORMAL_BOX
	{
		/// <summary>
		/// Only three weights, so just the first three of the eight window items can win, at 3:2:1
		/// odds.
		/// </summary>
		public static readonly int[] ITEM_WEIGHTS = new int[]
		{
			3, 2, 1
		};

		public static readonly int ITEMS_FROM_TAIL = 8;
		public static readonly int OFFSET = 3;
	}

	public class PRESENT_BOX
	{
		/// <summary>
		/// Odds of 4:3:2:1 across the four window items, oldest first.
		/// </summary>
		public static readonly int[] ITEM_WEIGHTS = new int[]
		{
			4, 3, 2, 1
		};

		public static readonly int ITEMS_FROM_TAIL = 4;
	}

	private static class RARE_CHARA_STAR_WEIGHT
	{
		/// <summary>
		/// Fewer than 15 plays give 0 stars, 15–29 give 1, 30–49 give 2, and 50 or more give 3.
		/// </summary>
		public static int PlayCountToStarCount(int playCount)
		{
			if (30<=playCount)
			{
				if (50<=playCount)
				{
					return 3;
				}
				return 2;
			}
			else if (15<=playCount)
			{
				return 1;
			}

			return 0;
		}

		public static int[] GetStarWeight(int starCount)
		{
			switch (starCount)
			{
				// Every table is {2, 1}, so the star count does not change the odds: the first of
				// the related charas wins two times in three.
				case 0: return STAR1;
				case 1: return STAR1;
				case 2: return STAR2;
				case 3: return STAR3;
			}
			// The star mapping only yields 0–3, so this null is not reached from
			// GetCharaDataModelAtRandom.
			return null;
		}

		static readonly int[] STAR1 = new int[]
		{
			2, 1
		};
		static readonly int[] STAR2 = new int[]
		{
			2, 1
		};
		static readonly int[] STAR3 = new int[]
		{
			2, 1,
		};
	}

    private static class LEVEL_REWARD_AFTER_DATA
    {
        public const long START_COIN = 1287000; // 開始報酬
        public const long COIN_MAGNIFICATION = 6; // コインの倍率
        public const float MARGE_COUNT_START_MAGNIFICATION = 1.2f; // マージ回数の開始倍率
        public const float MARGE_COUNT_ADD_MAGNIFICATION = 0.3f;   // マージ回数の加算倍率
    }

    public static ItemDataModel GetItemDataForNormalBoxAtRandom()
    {
		var models = SaveManager.GameData.ProgressData.GetUnlockShopItems();

		if(models.Count < NORMAL_BOX.ITEMS_FROM_TAIL)
		{
			// セーブデータの個数不足分を表示しないため、初期配置のアイテムから当選
            return DiscoveredItemDataModel.ConvertFrom(SaveManager.GameData.ProgressData.GetItemDetailById(1));
        }

		// Reversing, taking eight, and reversing back gives the last eight items in original
		// order. Index 0 is the oldest of them. With 10 items, indices 2, 3 and 4 win with odds
		// 1/2, 1/3 and 1/6.
		models.Reverse();
		var weightTable = new List<ShopItemDataModel>();
		for (int cnt = 0; cnt < NORMAL_BOX.ITEMS_FROM_TAIL; ++cnt)
		{
			weightTable.Add(models[cnt]);
		}
		weightTable.Reverse();

        return weightTable[GetRandomIndex(NORMAL_BOX.ITEM_WEIGHTS)];
    }

	public static CharaDataModel GetCharaDataModelAtRandom(int itemId)
	{
		var charaDataModels = SaveManager.GameData.ProgressData.GetRelatedCharaDataModelsByItemId(itemId);
		var starCount = RARE_CHARA_STAR_WEIGHT.PlayCountToStarCount(SaveManager.GameData.ProgressData.GetDiscoveredItemById(itemId).PlayCount);

		// The two-weight table means only the first two related charas can be chosen.
		return charaDataModels[GetRandomIndex(RARE_CHARA_STAR_WEIGHT.GetStarWeight(starCount))];
	}

	public static ItemDataModel GetItemDataForPresentBoxAtRandom()
	{
		var models = SaveManager.GameData.ProgressData.GetUnlockShopItems();

		// 最新アイテムは初配置されるよりも前にピックアップの可能性も考慮
		if (models[models.Count - 1] == SaveManager.GameData.ProgressData.GetLastShopItem())
		{
			models.RemoveAt(models.Count - 1);
		}

		// This can return null even when IsPresent was true, if removing the newest item leaves
		// fewer than four.
		if (models.Count < PRESENT_BOX.ITEMS_FROM_TAIL)
		{
			return null;
		}

		models.Reverse();
		var weightTable = new List<ShopItemDataModel>();
		for (int cnt = 0; cnt < PRESENT_BOX.ITEMS_FROM_TAIL; ++cnt)
		{
			weightTable.Add(models[cnt]);
		}
		weightTable.Reverse();

		return weightTable[GetRandomIndex(PRESENT_BOX.ITEM_WEIGHTS)];
	}

	public static bool IsPresent()
    {
		var models = SaveManager.GameData.ProgressData.GetUnlockShopItems();
		if (models.Count == 0)
		{
			return false;
		}

		// Four or more items are required, matching the present box window size.
		if (models.Count < PRESENT_BOX.ITEMS_FROM_TAIL)
		{
			return false;
		}

		return GetRandomIndex(PRESENT_OR_NORMAL_FOR_BOX_WEIGHTS) == 0;
	}

    private static int GetRandomIndex(params int[] weightTable)
    {
        var sum = weightTable.Sum();
        // The target is uniform over 1..sum. For {3,2,1}, target 4 skips index 0 (3 < 4, leaving
        // 1) and hits index 1. With positive weights a match is always found.
        var target = UnityEngine.Random.Range(1, sum + 1);
        var winnerIndex = -1;

        for (var i = 0; i < weightTable.Length; ++i)
        {
            if (weightTable[i] >= target)
            {
                winnerIndex = i;
                break;
            }
            target -= weightTable[i];
        }

        return winnerIndex;
    }

    /// <summary>
    /// レベルと必要な統合数から、レベル報酬を作る
    /// </summary>
    /// <param name="nextLevel">報酬をもらった後の次のコレクションレベル</param>
    public static LevelRewards.Reward LevelRewardAfterData(int nextLevel)
    {
        int maxRewardLevel = GameMasterData.LevelRewards.Contents[GameMasterData.LevelRewards.Contents.Count - 1].level;
        int maxMergeCount = GameMasterData.LevelRewards.Contents[GameMasterData.LevelRewards.Contents.Count - 1].merge_count;

        long diffLevel = (long)nextLevel - (long)maxRewardLevel;
        // Levels at or below the table's last level are treated as one step past it.
        if (diffLevel <= 0)
        {
            diffLevel = 1;
        }

        // Coins grow linearly: one step past the table gives 1287000 × 6 = 7,722,000, and two
        // steps give 15,444,000.
        long reward_value = LEVEL_REWARD_AFTER_DATA.START_COIN * LEVEL_REWARD_AFTER_DATA.COIN_MAGNIFICATION * diffLevel;
        float marge_magnification = LEVEL_REWARD_AFTER_DATA.MARGE_COUNT_START_MAGNIFICATION + LEVEL_REWARD_AFTER_DATA.MARGE_COUNT_ADD_MAGNIFICATION * diffLevel;
        // The merge requirement scales the last entry's merge count by 1.2 + 0.3 per step and
        // rounds up, so one step needs about 1.5 times as many merges.
        int merge_count = Mathf.CeilToInt(marge_magnification * maxMergeCount);

        return new LevelRewards.Reward
        {
            level = nextLevel,
            merge_count = merge_count,
            reward_type = GameBalanceRewardType.Coin,
            reward_value = reward_value
        };
    }
}
