/// <summary>
/// What a level reward row pays.
/// </summary>
public enum GameBalanceRewardType
{
    Coin,
    MergeSlot,
}
