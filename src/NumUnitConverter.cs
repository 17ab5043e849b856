/// <summary>
/// Writes large numbers with a unit of 1,000 steps. Below 1,000 a number is written as it is;
/// from 1,000 on it keeps three significant digits, cut rather than rounded (9223 gives "9.22K").
/// </summary>
public static class NumUnitConverter
{
    private const long UNIT_STEP = 1000;
    private const int SIGNIFICANT_DIGITS = 3;

    /// <summary>
    /// One unit per power of 1,000: K is 10^3 and Qi is 10^18, which covers long.MaxValue.
    /// </summary>
    private static readonly string[] UNITS = new[] { "K", "M", "B", "T", "Qa", "Qi" };

    #region Methods

    public static string GetUnitStg(long value)
    {
        if (value < UNIT_STEP)
        {
            return value.ToString();
        }

        // divisor is the largest power of 1,000 not above the value, so whole is 1 to 999. It
        // stops at 10^18, since long.MaxValue / 10^18 is 9.
        var unitIdx = -1;
        long divisor = 1;
        while (value / divisor >= UNIT_STEP)
        {
            divisor *= UNIT_STEP;
            unitIdx++;
        }

        var whole = value / divisor;
        var decimals = SIGNIFICANT_DIGITS - whole.ToString().Length;
        if (decimals <= 0)
        {
            return whole + UNITS[unitIdx];
        }

        // Integer division cuts the remaining digits, so nothing is rounded up.
        var fraction = value % divisor / (divisor / Pow10(decimals));
        return whole + "." + fraction.ToString().PadLeft(decimals, '0') + UNITS[unitIdx];
    }

    private static long Pow10(int exponent)
    {
        long result = 1;
        for (var i = 0; i < exponent; i++)
        {
            result *= 10;
        }
        return result;
    }

    #endregion Methods
}
