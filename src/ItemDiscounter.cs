/// <summary>
/// Applies the ad-rewarded item discounts. It reads the discounts from the current game data on
/// every call, so it survives cloud downloads that replace the data.
/// </summary>
public sealed class ItemDiscounter
{
    private ItemDiscounter()
    {
    }

    public static ItemDiscounter Create()
    {
        return new ItemDiscounter();
    }

    /// <summary>
    /// An enabled discount of the item lowers the price by its DiscountRate percent (rounded down);
    /// otherwise the price is returned unchanged.
    /// </summary>
    public long ConvertToPrice(int itemId, long price)
    {
        foreach (var discount in SaveManager.GameData.AdsData.ItemDiscounts)
        {
            if (discount.Id == itemId && discount.IsEnable())
            {
                return price * (100 - discount.DiscountRate) / 100;
            }
        }
        return price;
    }
}
