using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Serves as a base implementation for evaluators that compute a density value of a measurement.
/// </summary>
/// <remarks>Derived classes are responsible for specifying the attribute type and the filter standard. This class
/// is typically used when the evaluation process requires numerical density measurements for quality control.</remarks>
/// <param name="densitometryCalculator">The densitometry calculator used to perform density measurements and related calculations for color evaluation.</param>
public abstract class EvaluatorDensityValueBase(IDensitometryCalculator densitometryCalculator)
    : EvaluatorDensityBase(densitometryCalculator), IEvaluator
{
    /// <summary>
    /// Gets the attribute type associated with this instance.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Calculates the density of the sample measurement for its selected filter, applying the specified
    /// evaluation settings and tolerances.
    /// </summary>
    /// <param name="sampleMeasurement">The measurement of the sample to be evaluated. Cannot be null.</param>
    /// <param name="evaluationSettings">The settings that define the spectral evaluation kind used for
    /// the evaluation.</param>
    /// <param name="targetMeasurement">The measurement of the target standard. Not used by this evaluator.</param>
    /// <param name="whitebaseMeasurement">The white base measurement the density is related to, or null to use the sample itself.</param>
    /// <param name="limitTolerance">The allowed tolerance range for the calculated density. The result indicates whether the sample is
    /// within or outside this range.</param>
    /// <returns>An object containing the calculated density and a status indicating whether the value is undefined,
    /// within tolerance, or outside tolerance.</returns>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // The filter is chosen from the sample alone, then reused for the density. This way the
        // value matches the filter that the matching filter evaluator reports.
        var filter = SelectFilter(sampleMeasurement, evaluationSettings);
        // A null white base makes the density relative to the sample's own spectrum. A provided
        // one makes it relative to the white base.
        var result = CalculateDensity(sampleMeasurement, whitebaseMeasurement, filter, evaluationSettings);
        return CreateDouble(result, AttributeTypeCore, limitTolerance);
    }
}
