using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Illuminant and observer data used for colorimetric weighting of spectra.
/// </summary>
public interface ILight
{
    /// <summary>
    /// Per-wavelength weighting data; its length is expected to match the spectrum format.
    /// </summary>
    double[] Norm { get; }

    /// <summary>
    /// XYZ tristimulus values for each wavelength index used to describe each illuminant.
    /// </summary>
    double[][] Xyz { get; }

    /// <summary>
    /// Light format as SPE output format (400nm to 700nm with 10nm increments)
    /// </summary>
    int Format { get; }

    StdIlluminant StdIlluminant { get; }

    /// <summary>
    /// The standard observer mode.
    /// </summary>
    StdObserver StdObserver { get; }

    /// <summary>
    /// Spectra combined with this light are expected to be in the same bandpass state.
    /// </summary>
    BandpassCorrectedState BandpassCorrected { get; }
}
