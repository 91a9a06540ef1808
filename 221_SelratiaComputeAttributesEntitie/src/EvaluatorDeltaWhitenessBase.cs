using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides methods for evaluating the delta whiteness between a sample measurement and a target measurement using
/// standardized whiteness formulas.
/// </summary>
/// <remarks>EvaluatorDeltaWhitenessBase serves as a base class for custom whiteness evaluation strategies, allowing for
/// different implementations depending on technical standards or evaluation requirements. Use this class to calculate
/// the delta whiteness value, which quantifies the difference in perceived whiteness between two samples.</remarks>
public abstract class EvaluatorDeltaWhitenessBase : EvaluatorBase, IEvaluator
{
    /// <summary>
    /// Gets the technical norm enumeration value used to specify compliance or conformance requirements.
    /// </summary>
    protected abstract TechnicalNormEnum TechnicalNormEnum { get; }

    /// <summary>
    /// Gets the attribute type associated with this instance.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }
    
    /// <summary>
    /// Gets the whiteness evaluation base used to assess and compare whiteness attributes.
    /// </summary>
    protected abstract EvaluatorWhitenessBase EvaluatorWhitenessBase { get; }
    
    /// <summary>
    /// Calculates the difference in whiteness between the specified sample and target measurements, according to the
    /// applied evaluation settings and tolerances.
    /// </summary>
    /// <remarks>The method determines the whiteness corresponding to the specified technical standard, then
    /// calculates the delta for the indicated attribute. Use this method to assess the extent to which the sample's
    /// whiteness matches the target within the established limits.</remarks>
    /// <param name="sampleMeasurement">The measurement data for the sample whose whiteness is to be evaluated.</param>
    /// <param name="evaluationSettings">The settings that control how whiteness is assessed, including the technical standard and spectral evaluation
    /// kind.</param>
    /// <param name="targetMeasurement">The measurement data for the target standard against which the sample is compared.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The acceptable tolerance range for the whiteness difference between the sample and target.</param>
    /// <returns>An object containing the calculated delta whiteness value and a status indicating whether the result is within
    /// the allowed tolerance.</returns>
    /// <exception cref="ArgumentNullException">Thrown when targetMeasurement is null.</exception>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // The sample is left unchecked. A null sample surfaces inside the whiteness evaluator.
        ArgumentNullException.ThrowIfNull(targetMeasurement);
        
        // The norm and attribute type come from the derived class, so one subclass fixes both the
        // formula and the reported attribute type.
        return CalculateValue(sampleMeasurement, evaluationSettings, targetMeasurement, TechnicalNormEnum,
            AttributeTypeCore, limitTolerance);
    }

    /// <summary>
    /// Calculates the delta value between a sample measurement and a reference target measurement, based on the
    /// specified evaluation settings, technical norm, and attribute type.
    /// </summary>
    /// <remarks>Both the sample and reference measurements must be provided. If the calculated delta value exceeds
    /// the specified tolerances, the status of the result reflects that the value is out of tolerance.</remarks>
    /// <param name="measurementDto">The measurement data for the sample to be evaluated. Must not be null.</param>
    /// <param name="evaluationSettings">The settings that control how the evaluation is performed, including technical norms and other evaluation
    /// parameters.</param>
    /// <param name="optionalTargetReference">The reference measurement data to compare against. Must not be null.</param>
    /// <param name="technicalNormEnum">The technical norm to use for evaluation. Determines the calculation method applied to the measurements.</param>
    /// <param name="attributeType">The specific attribute type to evaluate for the delta calculation.</param>
    /// <param name="limitTolerance">The tolerance limits applied to the calculation. Used to determine if the result is considered within
    /// acceptable boundaries.</param>
    /// <returns>An attribute core instance representing the calculated delta value. Indicates whether the value is
    /// within tolerance or out of tolerance based on the provided limits.</returns>
    private IAttributeCore CalculateValue(
        MeasurementDto measurementDto,
        EvaluationSettings evaluationSettings,
        MeasurementDto optionalTargetReference,
        TechnicalNormEnum technicalNormEnum,
        AttributeTypeCore attributeType,
        LimitToleranceDto limitTolerance)
    {
        // The same norm, attribute type and settings are used for both measurements, so the two
        // whiteness values are comparable. Passing null gives no tolerance to the single values;
        // tolerance is applied only to the difference.
        var value = EvaluatorWhitenessBase.CalculateValue(measurementDto, evaluationSettings, technicalNormEnum,
            attributeType,
            null);
        var value2 = EvaluatorWhitenessBase.CalculateValue(optionalTargetReference, evaluationSettings,
            technicalNormEnum, attributeType, null);

        // Sample minus target, so a positive result means the sample is whiter. For example, 120.0
        // − 115.5 = 4.5. A null on either side propagates, making the result undefined.
        var result = value.ValueAsDouble - value2.ValueAsDouble;

        return CreateDouble(result, attributeType, limitTolerance);
    }
}
