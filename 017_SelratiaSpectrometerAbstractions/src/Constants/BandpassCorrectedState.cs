namespace Selratia.Spectrometer.Abstractions.Constants
{
    public enum BandpassCorrectedState
    {
        /// <summary>
        /// Unknown is 0, so a default value means the correction state is unknown.
        /// </summary>
        Unknown,
        NotCorrected,
        Corrected,
        // The two correction methods its conversions name
        Simple,
        Advanced,
        Emission,
        Absorption,
        Illuminant,
        Reflectance,
        Will,
        // Colour of a spectrum whose bandpass state was not worked out
        NotCalculated,
        // Colour of a measured reflectance factor spectrum
        ReflectanceFactor,
    }
}
