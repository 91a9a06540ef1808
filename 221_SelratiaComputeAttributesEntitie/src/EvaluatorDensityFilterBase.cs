using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides a base implementation for evaluating densitometric filters in measurement data analysis.
/// </summary>
/// <remarks>EvaluatorDensityFilterBase serves as a foundation for creating custom density filter evaluators by
/// leveraging a densitometry calculator for standardized calculations. Derived classes specify the filter standard
/// and attribute type. This class is typically used when a
/// consistent approach to density filtering and evaluation is required across multiple measurement scenarios.</remarks>
/// <param name="densitometryCalculator">The densitometry calculator used to perform underlying density measurements and filter calculations.</param>
public abstract class EvaluatorDensityFilterBase(IDensitometryCalculator densitometryCalculator)
    : EvaluatorDensityBase(densitometryCalculator), IEvaluator
{
    /// <summary>
    /// Gets the attribute type associated with this instance.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Determines the densitometric filter of the sample measurement and returns its name as a string attribute.
    /// </summary>
    /// <param name="sampleMeasurement">The measurement of the sample to be evaluated. Cannot be null.</param>
    /// <param name="evaluationSettings">The settings that define the spectral evaluation kind used for
    /// the evaluation.</param>
    /// <param name="targetMeasurement">The measurement of the target standard. Not used by this evaluator.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The tolerance settings passed on to the resulting attribute.</param>
    /// <returns>An object containing the name of the selected filter.</returns>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement,
        MeasurementDto? whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // Only the sample is read to pick the filter. The target and white base do not affect
        // which filter is reported.
        var filter = SelectFilter(sampleMeasurement, evaluationSettings);
        // The enum member's name is reported as plain text, not a number. Renaming an enum member
        // therefore changes the output.
        return CreateString(filter.ToString(), AttributeTypeCore, limitTolerance);
    }
}
