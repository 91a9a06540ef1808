using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides the shared densitometry logic for density evaluators.
/// </summary>
public abstract class EvaluatorDensityBase : EvaluatorBase
{
    /// <summary>
    /// This calculator is shared by filter selection and density calculation, so both use the same
    /// spectral evaluation.
    /// </summary>
    private readonly IDensitometryCalculator densitometryCalculator;

    /// <summary>
    /// Gets the densitometric filter standard used for the calculations.
    /// </summary>
    protected abstract DensitometryFilterStandardEnum FilterStandard { get; }

    /// <summary>
    /// Initializes the evaluator with the densitometry calculator.
    /// </summary>
    /// <param name="densitometryCalculator">The calculator used for filter selection and density calculation.</param>
    protected EvaluatorDensityBase(IDensitometryCalculator densitometryCalculator)
    {
        this.densitometryCalculator = densitometryCalculator;
    }

    /// <summary>
    /// Determines the CMYK filter region of the measurement's spectrum.
    /// </summary>
    /// <param name="measurement">The measurement to examine.</param>
    /// <param name="evaluationSettings">The settings that select the spectrum evaluation kind.</param>
    /// <returns>The densitometric filter matching the measurement.</returns>
    protected DensitometryFilterEnum SelectFilter(MeasurementDto measurement,
        EvaluationSettings evaluationSettings)
    {
        // The filter is chosen from the measurement's own over-white spectrum, taken under the
        // configured evaluation kind.
        return densitometryCalculator.CmykRegion(GetSpectrum(measurement, evaluationSettings));
    }

    /// <summary>
    /// Calculates the density of the measurement for the given filter, relative to the white base when one is provided.
    /// </summary>
    /// <param name="measurement">The measurement whose density is calculated.</param>
    /// <param name="whitebaseMeasurement">The white base measurement, or null to use the measurement itself.</param>
    /// <param name="filter">The densitometric filter to apply.</param>
    /// <param name="evaluationSettings">The settings that select the spectrum evaluation kind.</param>
    /// <returns>The calculated density.</returns>
    protected double CalculateDensity(MeasurementDto measurement, MeasurementDto? whitebaseMeasurement,
        DensitometryFilterEnum filter, EvaluationSettings evaluationSettings)
    {
        var spectrum = GetSpectrum(measurement, evaluationSettings);

        // This flag is passed on to the calculator, so it can tell a real white base apart from
        // the fallback below.
        var whiteVelueProvided = whitebaseMeasurement != null;

        // Without a white base, the measurement's own spectrum stands in for the reference.
        var whitebaseSpectrum = whiteVelueProvided
            ? GetSpectrum(whitebaseMeasurement, evaluationSettings)
            : spectrum;

        // FilterStandard comes from the derived class. The same filter region can therefore yield
        // different densities under different standards.
        return densitometryCalculator.Density(whitebaseSpectrum, spectrum, FilterStandard, filter,
            whiteVelueProvided);
    }

    private static SpectrumDto GetSpectrum(MeasurementDto measurement,
        EvaluationSettings evaluationSettings)
    {
        // Every density spectrum goes through this helper, so sample and white base are always
        // taken with the same evaluation kind.
        return measurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum;
    }
}
