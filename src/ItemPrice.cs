/*
 * Geometric price model per shop item. The price is startPrice × priceRate^(level−1), kept as a
 * double and truncated to long when read, and each Upgrade multiplies it by the rate once.
 * ItemPriceProvider finds an item's price by id with a linear scan and returns null when the id is
 * absent.
 */
using System;

public sealed class ItemPrice
{
    public readonly int ItemID;
    public int Level { get; private set; }
    public readonly long StartPrice;
    public readonly double PriceRate;
    /// <summary>
    /// The cast truncates, so fractional growth builds up in the double and is never rounded away.
    /// </summary>
    public long Price => (long)price;

    private double price;

    public ItemPrice(int itemID, int level, long startPrice, double priceRate)
    {
        ItemID = itemID;
        Level = level;
        StartPrice = startPrice;
        PriceRate = priceRate;
        price = Load(Level, StartPrice, PriceRate);
    }

    public void Upgrade()
    {
        Level++;
        price = Upgrade(price, PriceRate);
    }

    public static double Load(int level, long startPrice, double priceRate)
    {
        if (level <= 1) return startPrice;
        // For example, startPrice 100, rate 1.25 and level 3 give 100 × 1.5625 = 156.25, which
        // Price reads as 156.
        return startPrice * Math.Pow(priceRate, level - 1);
    }

    public static double Upgrade(double currentPrice, double priceRate)
    {
        return currentPrice * priceRate;
    }
}

public class ItemPriceProvider
{
    private readonly ItemPrice[] itemPrices;

    public ItemPriceProvider(ItemPrice[] priceDatas)
    {
        itemPrices = priceDatas;
    }

    public ItemPrice GetProvider(int itemID)
    {
        foreach (var priceData in itemPrices)
        {
            if (priceData.ItemID == itemID)
            {
                return priceData;
            }
        }
        // Callers get null for an id with no ItemPrice and must handle it.
        return null;
    }
}
