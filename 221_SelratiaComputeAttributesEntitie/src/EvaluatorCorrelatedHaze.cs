/*
 * Reports correlated haze from the sample's over-white and over-black spectra. The value is
 * defined only for the ATwo and CTwo illuminant/observer settings, and any other setting gives
 * NaN. CalculateValue returns a raw double and is internal so that EvaluatorDeltaCorrelatedHaze
 * can subtract two haze values before any tolerance is applied.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorCorrelatedHaze(IHazeCalculator hazeCalculator) : EvaluatorBase, IEvaluator
{
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        var hazeValue = CalculateValue(sampleMeasurement, evaluationSettings);
        // Target and whitebase are not used, and only the sample's spectra affect the result.
        return CreateDouble(hazeValue, Abstractions.Enums.AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1, limitTolerance);
    }

    internal double CalculateValue(MeasurementDto measurement, EvaluationSettings evaluationSettings)
    {
        var iso = evaluationSettings.IlluminantObserver1;
        // If the setting is anything other than ATwo or CTwo, NaN is returned without reading any
        // spectra, and that NaN is passed on to CreateDouble.
        if (iso != IlluminantObserver.ATwo && iso != IlluminantObserver.CTwo)
        {
            return double.NaN;
        }

        var evaluationKind = evaluationSettings.EvaluationKind;
        var overWhiteMeasurement = measurement.GetOverWhiteSpectrum(evaluationKind);
        var overBlackMeasurement = measurement.GetOverBlackSpectrum(evaluationKind);

        // The illuminant/observer is forwarded so the calculator knows which of the two accepted
        // settings applies.
        return hazeCalculator.CorrelatedHaze(overWhiteMeasurement.Spectrum, overBlackMeasurement.Spectrum, iso);
    }
}
