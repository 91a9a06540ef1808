/*
 * Computes a whiteness attribute from the sample measurement alone. CalculateValue first looks up
 * the white point for IlluminantObserver1 and derives the sample's CIE coordinates under that same
 * setting. It then gives both, plus a technical norm, to the whiteness calculator, and wraps the
 * result in an attribute with the limit tolerance. Subclasses differ only in the norm and
 * attribute type that Calculate forwards.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public abstract class EvaluatorWhitenessBase : EvaluatorBase, IEvaluator
{
    private readonly IWhitenessCalculator whitenessCalculator;

    private readonly ICieCoordinateCalculator cieCoordinateCalculator;

    private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;

    protected abstract TechnicalNormEnum TechnicalNormEnum { get; }

    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    protected EvaluatorWhitenessBase(
        IWhitenessCalculator whitenessCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
    {
        this.whitenessCalculator = whitenessCalculator;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.evaluatorLabXyzValue = evaluatorLabXyzValue;
    }

    /// <summary>
    /// Target and white-base measurements are ignored; a subclass cannot use them without
    /// overriding this path.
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
    /// Internal and parameterised by norm and attribute type, so code in this assembly can request
    /// any whiteness norm directly.
    /// </summary>
    internal IAttributeDouble CalculateValue(
        MeasurementDto measurementDto,
        EvaluationSettings evaluationSettings,
        TechnicalNormEnum technicalNormEnum,
        AttributeTypeCore attributeType,
        LimitToleranceDto limitTolerance)
    {
        var illuminantObserver = evaluationSettings.IlluminantObserver1;

        // The white point is taken for the same illuminant/observer as the coordinates below,
        // which keeps the two consistent for the calculator.
        var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);

        var cieCoordinates = evaluatorLabXyzValue.CalculateValue(
            measurementDto,
            evaluationSettings.EvaluationKind,
            illuminantObserver);

        var value = whitenessCalculator
            .Calculate(
                illuminantObserver,
                cieCoordinates,
                whitePoint,
                technicalNormEnum);

        return CreateDouble(value, attributeType, limitTolerance);
    }
}
