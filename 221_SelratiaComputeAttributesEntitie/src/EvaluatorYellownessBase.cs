/*
 * Computes a yellowness attribute from the sample measurement. CalculateValue derives the sample's
 * CIE coordinates for the evaluation kind and first illuminant/observer, then passes them with a
 * technical norm to the yellowness calculator. Unlike the whiteness and tinting bases, no white
 * point is looked up. Subclasses supply only the norm and attribute type that Calculate forwards.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public abstract class EvaluatorYellownessBase : EvaluatorBase, IEvaluator
{
    private readonly IYellownessCalculator yellownessCalculator;

    private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;

    protected abstract TechnicalNormEnum TechnicalNormEnum { get; }

    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    protected EvaluatorYellownessBase(
        IYellownessCalculator yellownessCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
    {
        this.yellownessCalculator = yellownessCalculator;
        this.evaluatorLabXyzValue = evaluatorLabXyzValue;
    }

    /// <summary>
    /// Only the sample measurement is used; the target and white base are dropped here.
    /// </summary>
    public IAttributeCore Calculate(
        MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement,
        MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
        => CalculateValue(
            sampleMeasurement,
            evaluationSettings,
            TechnicalNormEnum,
            AttributeTypeCore,
            limitTolerance);

    /// <summary>
    /// Internal with explicit norm and attribute type, so code in this assembly can compute any
    /// yellowness norm without a subclass.
    /// </summary>
    internal IAttributeDouble CalculateValue(
        MeasurementDto measurementDto,
        EvaluationSettings evaluationSettings,
        TechnicalNormEnum technicalNormEnum,
        AttributeTypeCore attributeType,
        LimitToleranceDto limitTolerance)
    {
        // The same illuminant/observer is used for the coordinates and for the calculator, keeping
        // the two consistent.
        var illuminantObserver = evaluationSettings.IlluminantObserver1;

        var cieCoordinates = evaluatorLabXyzValue.CalculateValue(
            measurementDto,
            evaluationSettings.EvaluationKind,
            illuminantObserver);

        var value = yellownessCalculator
            .Calculate(
                illuminantObserver,
                cieCoordinates,
                technicalNormEnum);

        return CreateDouble(value, attributeType, limitTolerance);
    }
}
