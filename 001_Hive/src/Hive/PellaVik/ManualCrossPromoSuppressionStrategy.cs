namespace Hive.PellaVik
{
    /// <summary>
    /// Suppresses the cross-promo for as long as SuppressManually is set; pause and resume do not
    /// change it. Release lifts the suppression.
    /// </summary>
    public class ManualCrossPromoSuppressionStrategy : CrossPromoSuppressionStrategy
    {
        public ManualCrossPromoSuppressionStrategy(bool suppress)
        {
            SuppressManually = suppress;
        }

        public bool SuppressManually { get; set; }

        public override bool Suppressed
        {
            get { return SuppressManually; }
        }

        public void Release()
        {
            SuppressManually = false;
        }
    }
}
