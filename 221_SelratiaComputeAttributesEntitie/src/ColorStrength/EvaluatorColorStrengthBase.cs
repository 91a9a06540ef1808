/*
 * Computes one colour strength attribute from three measurements: the sample, the target used as
 * standard, and a white base. Calculate takes each one's over-white spectrum for the configured
 * evaluation kind. It bundles those spectra with the concentration, thickness, wavelength,
 * illuminant/observer and Kubelka-Munk settings into one parameter object and hands it to the
 * injected calculator. Subclasses only choose which calculator is injected and which
 * AttributeTypeCore labels the result, which CreateDouble from EvaluatorBase builds together with
 * the limit tolerance.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public abstract class EvaluatorColorStrengthBase : EvaluatorBase, IEvaluator
{
    private readonly IColorStrengthCalculator colorStrengthCalculator;

    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    protected EvaluatorColorStrengthBase(
        IColorStrengthCalculator colorStrengthCalculator)
    {
        this.colorStrengthCalculator = colorStrengthCalculator;
    }

    public IAttributeCore Calculate(
        MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement,
        MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // Only the two reference measurements are checked here; either one being null throws
        // before any spectrum is read.
        ArgumentNullException.ThrowIfNull(targetMeasurement);
        ArgumentNullException.ThrowIfNull(whitebaseMeasurement);

        var param = new ColorStrengthParametersDto(
            targetColorDepthLevel: evaluationSettings.TargetColorDepthLevel,
            stdSpectrum: targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            sampleSpectrum: sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            whiteBaseSpectrum: whitebaseMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            illuminantObserver: evaluationSettings.IlluminantObserver1,
            userWavelength: evaluationSettings.UserWavelength,
            stdConcentration: evaluationSettings.StandardConcentration,
            stdThickness: evaluationSettings.StandardThickness,
            sampleConcentration: evaluationSettings.SampleConcentration,
            sampleThickness: evaluationSettings.SampleThickness,
            kubelkaMunkBoundaryCondition: evaluationSettings.KubelkaMunkBoundaryCondition);

        var result = colorStrengthCalculator.Calculate(param);

        return CreateDouble(GetValue(result), AttributeTypeCore, limitTolerance);
    }

    /// <summary>
    /// A null calculator result gives a null value instead of an exception, and that null is what
    /// reaches CreateDouble.
    /// </summary>
    private double? GetValue(ColorStrengthResultDto colorStrengthResult)
        => colorStrengthResult?.ColorStrength;
}
