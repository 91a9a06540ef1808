/*
 * Computes a tinting attribute from a single sample measurement. CalculateValue gets the white
 * point for the first illuminant/observer setting, then the CIE coordinates of the measurement
 * under that same setting through EvaluatorLabXyzValue. It passes both, with a technical norm, to
 * the tinting calculator and wraps the number with CreateDouble. Calculate is the IEvaluator entry
 * point and supplies the norm and attribute type that each subclass fixes.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public abstract class EvaluatorTintingBase : EvaluatorBase, IEvaluator
{
    private readonly ITintingCalculator tintingCalculator;

    private readonly ICieCoordinateCalculator cieCoordinateCalculator;

    private readonly EvaluatorLabXyzValue evaluatorLabXyzValue;

    protected abstract TechnicalNormEnum TechnicalNormEnum { get; }

    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    protected EvaluatorTintingBase(
        ITintingCalculator tintingCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
    {
        this.tintingCalculator = tintingCalculator;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.evaluatorLabXyzValue = evaluatorLabXyzValue;
    }

    /// <summary>
    /// The target and white-base measurements are not read here; only the sample reaches
    /// CalculateValue.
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
    /// Because it is internal and takes the norm and attribute type as arguments, code in this
    /// assembly can evaluate any norm without a subclass.
    /// </summary>
    internal IAttributeDouble CalculateValue(
        MeasurementDto measurementDto,
        EvaluationSettings evaluationSettings,
        TechnicalNormEnum technicalNormEnum,
        AttributeTypeCore attributeType,
        LimitToleranceDto limitTolerance)
    {
        // One IlluminantObserver1 value drives the white point, the coordinates and the calculator
        // call, so all three refer to the same illuminant and observer.
        var illuminantObserver = evaluationSettings.IlluminantObserver1;

        var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);

        var cieCoordinates = evaluatorLabXyzValue.CalculateValue(
            measurementDto,
            evaluationSettings.EvaluationKind,
            illuminantObserver);

        var value = tintingCalculator
            .Calculate(
                illuminantObserver,
                cieCoordinates,
                whitePoint,
                technicalNormEnum);

        return CreateDouble(value, attributeType, limitTolerance);
    }
}
