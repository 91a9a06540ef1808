/*
 * Computes the CIE94 color difference between sample and target. Both over-white spectra are
 * converted to CIE coordinates under the first illuminant/observer and passed to the 94
 * calculator. Unlike the CMC and 2000 evaluators, the weights here are fixed at 1.0 instead of
 * being read from settings, and no subclass hook exists, so only the total DeltaE94 is reported.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using System;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaE94(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaE94Calculator deltaE94Calculator) : EvaluatorBase, IEvaluator
{
    private readonly ICieCoordinateCalculator cieCoordinateCalculator = cieCoordinateCalculator;
    private readonly IDeltaE94Calculator deltaE94Calculator = deltaE94Calculator;

    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // A null target throws before either spectrum is converted.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var illuminantObserver = evaluationSettings.IlluminantObserver1;
        var targetCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);
        var sampleCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);

        // The target is passed first and the sample second, and the three weights are hard-coded
        // to 1.0, so settings cannot change them.
        var difference = deltaE94Calculator.Calculate(targetCieCoordinates, sampleCieCoordinates, 1.0, 1.0, 1.0);
        // A null result from the calculator is reported as a null value through the
        // null-conditional.
        return CreateDouble(difference?.DeltaE94, AttributeTypeCore.DeltaE94DeltaE, limitTolerance);
    }
}
