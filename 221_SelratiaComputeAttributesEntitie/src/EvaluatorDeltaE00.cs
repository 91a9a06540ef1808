/*
 * Computes CIEDE2000 color differences. EvaluatorDeltaE00Base turns the over-white spectra of the
 * target and the sample into CIE coordinates under the first illuminant/observer. It then passes
 * them, with the KL, KC and KH weights taken from the settings, to the 2000 calculator and reports
 * the field its subclass picks. A second Calculate overload accepts coordinates that are already
 * computed and skips the spectrum conversion. EvaluatorDeltaE00 is the subclass that reports the
 * total DeltaE2000.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using System;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaE00(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaE2000Calculator deltaE2000Calculator) : EvaluatorDeltaE00Base(cieCoordinateCalculator, deltaE2000Calculator)
{
    /// <summary>
    /// Only the total is reported here, and a null calculator result gives a null value.
    /// </summary>
    protected override double? GetValue(DeltaE2000ResultDto? difference) => difference?.DeltaE2000;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaE2000DeltaE;
}

public abstract class EvaluatorDeltaE00Base(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaE2000Calculator deltaE2000Calculator) : EvaluatorBase, IEvaluator
{
    private readonly ICieCoordinateCalculator cieCoordinateCalculator = cieCoordinateCalculator;
    private readonly IDeltaE2000Calculator deltaE2000Calculator = deltaE2000Calculator;

    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // A null target throws ArgumentNullException before any coordinates are computed.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var illuminantObserver = evaluationSettings.IlluminantObserver1;
        // Only over-white spectra are used, and both sides use the same illuminant/observer, so
        // the coordinates are comparable.
        var targetCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);
        var sampleCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);

        // The three weights come from the settings, so the result changes whenever KL_2000,
        // KC_2000 or KH_2000 change.
        return Calculate(sampleCieCoordinates, targetCieCoordinates, limitTolerance, evaluationSettings.KL_2000, evaluationSettings.KC_2000, evaluationSettings.KH_2000);
    }

    /// <summary>
    /// This overload is for callers that already hold LabCh values. The tolerance and weights are
    /// passed explicitly instead of being read from settings.
    /// </summary>
    public IAttributeCore Calculate(Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IHasLabCh sample, Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IHasLabCh target, LimitToleranceDto limitTolerance, double kL, double kC, double kH)
    {
        // The calculator receives the target before the sample, which is the reverse of this
        // method's own parameter order, so keep that order when editing.
        var difference = deltaE2000Calculator.Calculate(target, sample, kL, kC, kH);
        // If the calculator returns null, the subclass's GetValue receives null and reports null.
        return CreateDouble(GetValue(difference), AttributeTypeCore, limitTolerance);
    }

    protected abstract double? GetValue(DeltaE2000ResultDto? difference);
    protected abstract AttributeTypeCore AttributeTypeCore { get; }
}
