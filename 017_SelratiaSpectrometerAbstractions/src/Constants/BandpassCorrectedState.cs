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
        // used by 066_SelratiaComputation: the two correction methods its conversions name
        Simple,
        Advanced,
        // used by 118_SelratiaBizObjectViewer3D
        Emission,
        Absorption,
        Illuminant,
        Reflectance,
        // used by 149_SelratiaUI
        Will,
        // used by 152_Simulator: colour of a spectrum whose bandpass state was not worked out
        NotCalculated,
        // used by 052_AlraLioCi7xxxBase: colour of a measured reflectance factor spectrum
        ReflectanceFactor,
    }
}
