using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Computation.Interfaces;

/// <summary>
/// Converts spectra and other color spaces into coordinate sets, each tied to an
/// illuminant-observer pair.
/// </summary>
public interface ICoordinateCalculator
{
    /// <summary>
    /// Computes the color coordinates from a spectrum.
    /// </summary>
    /// <returns>The computed ColorCoordinates value object.</returns>
    ColorCoordinates ComputeCoordinate(
        Spectrum spectrum,
        IlluminantObserverEnum illuminantObserver);

    /// <summary>
    /// Computes all color coordinates from spectral values and geometry parameters.
    /// </summary>
    /// <param name="spectralValues">Normalized spectral values.</param>
    /// <param name="factsCondition">Measurement geometry and SCI/SCE condition.</param>
    /// <param name="illuminants">Illuminant-observer pairs to compute coordinates for.</param>
    /// <returns>List of computed coordinates per illuminant.</returns>
    List<ImportedColorCoordinates> ComputeCoordinates(
        double[] spectralValues,
        TorvadexFactsConditionDto factsCondition,
        IReadOnlyList<IlluminantObserverEnum> illuminants);

    /// <summary>
    /// Computes all color coordinates from spectral values with explicit wavelength range.
    /// </summary>
    /// <param name="spectralValues">Normalized spectral values.</param>
    /// <param name="spectralStart">Starting wavelength (nm).</param>
    /// <param name="spectralStep">Wavelength step (nm).</param>
    /// <param name="illuminants">Illuminant-observer pairs to compute coordinates for.</param>
    /// <returns>List of computed coordinates per illuminant.</returns>
    List<ImportedColorCoordinates> ComputeCoordinates(
        double[] spectralValues,
        int spectralStart,
        int spectralStep,
        IReadOnlyList<IlluminantObserverEnum> illuminants);
    
    /// <summary>
    /// Converts Lab directly to ColorCoordinatesDto (bypasses spectral computation).
    /// </summary>
    ColorCoordinatesDto LabToCoordinates(
        double l, double a, double b,
        IlluminantObserverEnum illuminantObserver);

    /// <summary>
    /// Converts LCh directly to ColorCoordinatesDto.
    /// </summary>
    ColorCoordinatesDto LChToCoordinates(
        double l, double c, double h,
        IlluminantObserverEnum illuminantObserver);

    /// <summary>
    /// Converts RGB directly to ColorCoordinatesDto (no illuminant dependency).
    /// </summary>
    ColorCoordinatesDto RGBToCoordinates(int r, int g, int b);

    /// <summary>
    /// Converts XYZ directly to ColorCoordinatesDto.
    /// </summary>
    ColorCoordinatesDto XYZToCoordinates(
        double x, double y, double z,
        IlluminantObserverEnum illuminantObserver);

    /// <summary>
    /// Takes luminance Y and chromaticity x, y and returns the full coordinate set for the given
    /// illuminant-observer pair.
    /// </summary>
    ColorCoordinatesDto YxyToCoordinates(
        double y, double normalX, double normalY,
        IlluminantObserverEnum illuminantObserver);

    /// <summary>
    /// Re-expresses existing Lab/LCh coordinates under another illuminant-observer pair without
    /// going back to a spectrum.
    /// </summary>
    ColorCoordinates LabChToAnotherIlluminantObserver(
        ColorCoordinates source,
        IlluminantObserverEnum newIlluminantObserver);
}
