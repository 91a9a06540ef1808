using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry.AstmE2022;

/// <summary>
/// Represents a discrete spectrum paired with an observer type for spectral color calculations.
/// This immutable struct combines spectral data with observer type information needed for 
/// color matching function calculations.
/// </summary>
public readonly struct DiscreteSpectrumWithObserver
{
    public DiscreteSpectrum Spectrum { get; }
    public TristimulusWeightingFactorsTableFactory.ObserverType ObserverType { get; }

    /// <param name="spectrum">The discrete spectrum containing illuminant or spectral power distribution data.</param>
    /// <param name="observerType">The observer type indicating which standard observer to use for color calculations.</param>
    private DiscreteSpectrumWithObserver(
        DiscreteSpectrum spectrum,
        TristimulusWeightingFactorsTableFactory.ObserverType observerType)
    {
        Spectrum = spectrum;
        ObserverType = observerType;
    }

    /// <summary>
    /// Creates a DiscreteSpectrumWithObserver from a user-defined illuminant and observer.
    /// The spectral power distribution is converted to a 5nm interval spectrum and the observer type
    /// is determined by whether it's a 2-degree or 10-degree observer.
    /// </summary>
    /// <param name="illuminantObserver">The illuminant observer to convert. Must be user-defined.</param>
    /// <returns>A DiscreteSpectrumWithObserver ready for color calculations.</returns>
    /// <exception cref="ArgumentException">Thrown when the illuminant observer is not user-defined.</exception>
    public static DiscreteSpectrumWithObserver FromUserDefinedIlluminantObserver(IlluminantObserver illuminantObserver)
    {
        if (!illuminantObserver.IsUserDefined)
            throw new ArgumentException("IlluminantObserver must be user-defined.", nameof(illuminantObserver));

        // The null-forgiving access relies on IsUserDefined having been checked above.
        var userSpd = illuminantObserver.UserDefined!.SpectralPowerDistribution;
        var data5nm = userSpd.GetData5NmFrom370To780();
        // The 370 to 780 range and step 5 must match the 83 values returned by the call above, or
        // the constructor throws.
        var spectrum = new DiscreteSpectrum(370, 780, 5, data5nm);
        // Any observer that is not two-degree is treated as ten-degree.
        var observerType = illuminantObserver.IsObserverTwoDegree
            ? TristimulusWeightingFactorsTableFactory.ObserverType.TwoDegree
            : TristimulusWeightingFactorsTableFactory.ObserverType.TenDegree;
        return new DiscreteSpectrumWithObserver(spectrum, observerType);
    }
}
