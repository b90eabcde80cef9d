namespace Hive.PellaVik
{
    /// <summary>
    /// Suppresses the cross-promo while the player is sent out of the app (to a link, a store
    /// page) and on the resume that brings them back; after that resume it lifts itself. A resume
    /// with no pause before it (the session launch) does not lift it.
    /// </summary>
    public class AutoResetCrossPromoSuppressionStrategy : CrossPromoSuppressionStrategy
    {
        private bool _paused;

        public bool SuppressUntilAppResume { get; set; }

        public override bool Suppressed
        {
            get { return SuppressUntilAppResume; }
        }

        public override void OnPause()
        {
            _paused = true;
        }

        public override void OnAfterResume()
        {
            if (_paused)
            {
                _paused = false;
                SuppressUntilAppResume = false;
            }
        }
    }
}
