/*
 * Computes CMC color differences. EvaluatorDeltaECmcBase converts the over-white spectra of the
 * target and the sample into CIE coordinates under the first illuminant/observer. It then passes
 * them, with the two weights KL_CMC and KC_CMC from the settings, to the CMC calculator and
 * reports the field its subclass picks. EvaluatorDeltaECmc reports the total, while the chroma and
 * hue variants reuse the same base. A second overload takes precomputed LabCh values.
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

public class EvaluatorDeltaECmc(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECmcCalculator deltaECmcCalculator) : EvaluatorDeltaECmcBase(cieCoordinateCalculator, deltaECmcCalculator) 
{
    /// <summary>
    /// Reports the total CMC difference, and a null result becomes a null value.
    /// </summary>
    protected override double? GetValue(DeltaECmcResultDto? difference) => difference?.DeltaE;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaECmc;
}


/// <summary>
/// Holds the shared CMC steps. Subclasses must supply which result field is reported and which
/// attribute type labels it.
/// </summary>
public abstract class EvaluatorDeltaECmcBase(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECmcCalculator deltaECmcCalculator) : EvaluatorBase, IEvaluator
{
    private readonly ICieCoordinateCalculator cieCoordinateCalculator = cieCoordinateCalculator;
    private readonly IDeltaECmcCalculator deltaECmcCalculator = deltaECmcCalculator;

    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // The target is required for a difference, so null throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var illuminantObserver = evaluationSettings.IlluminantObserver1;
        // The target and the sample are converted in the same way, using the over-white spectrum
        // and the same illuminant/observer.
        var targetCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);
        var sampleCieCoordinates = cieCoordinateCalculator.CalculateFromSpectrum(sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum, illuminantObserver);

        // CMC takes only two weights, lightness and chroma, read from the settings.
        return Calculate(sampleCieCoordinates, targetCieCoordinates, limitTolerance, evaluationSettings.KL_CMC, evaluationSettings.KC_CMC);
    }

    /// <summary>
    /// Callers with LabCh values already in hand can use this overload and skip the spectrum
    /// conversion, supplying the weights themselves.
    /// </summary>
    public IAttributeCore Calculate(IHasLabCh sample, IHasLabCh target, LimitToleranceDto limitTolerance, double kL, double kC)
    {
        // The target comes before the sample here, which is the reverse of this method's parameter
        // order.
        var difference = deltaECmcCalculator.Calculate(target, sample, kL, kC);
        // A null calculator result flows to GetValue as null and is reported as null.
        return CreateDouble(GetValue(difference), AttributeTypeCore, limitTolerance);
    }

    protected abstract double? GetValue(DeltaECmcResultDto? difference);
    protected abstract AttributeTypeCore AttributeTypeCore { get; }
}
