namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Thresholds for rating a spectrum deviation: below 0.1 is good, from 0.1 up to 1.0 is
    /// borderline, from 1.0 upward is bad.
    /// </summary>
    public static class WorstSpectrum
    {
        /// <summary>
        /// under this limit, it is good
        /// </summary>
        public const double GoodToBorderlineLimit = 0.1;

        /// <summary>
        /// under this limit, it is borderline
        /// </summary>
        public const double BorderlineToBadLimit = 1.0;
        
        /// <summary>
        /// we need at least nTry + 1 = 3 spectra to compute the worst spectrum (formerly nTry = 2)
        /// </summary>
        public const int MinimumNumberOfSpectraToComputeWorst = 3;
    }
}
