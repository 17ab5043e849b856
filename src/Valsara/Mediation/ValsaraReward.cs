namespace Valsara.Mediation
{
    /// <summary>
    /// Reward paid by a rewarded video: its type name and amount.
    /// </summary>
    public sealed class ValsaraReward
    {
        public string Type;
        public double Amount;
    }
}
