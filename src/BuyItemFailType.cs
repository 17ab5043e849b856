/// <summary>
/// Why BuyItem bought nothing. A full board is reported before a short wallet.
/// </summary>
public enum BuyItemFailType
{
    SlotsIsFull,
    NotEnoughCoin,
}
