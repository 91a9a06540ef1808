using System.Collections.Immutable;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// DTO to transfer spectral data.
/// </summary>
/// <param name="Data">Immutable array of the spectral data points.</param>
/// <param name="StartWavelength">Start wavelength of the spectral data.</param>
/// <param name="StepSize">Stepsize between the data points.</param>
/// <param name="Geometry">Geometry of the spectral data.</param>
/// <param name="BandpassCorrectionStatus">Whether the spectral data has been bandpass-corrected.</param>
public record SpectralDataDto(
    ImmutableArray<double> Data,
    int StartWavelength,
    int StepSize,
    Geometry Geometry,
    BandpassCorrectionStatus BandpassCorrectionStatus = BandpassCorrectionStatus.BandpassCorrected);
