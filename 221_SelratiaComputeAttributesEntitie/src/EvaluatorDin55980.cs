using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Localization;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Evaluates the DIN 55980 color direction of a sample measurement.
/// </summary>
/// <param name="din55980DirectionCalculator">The calculator that determines the direction from a spectrum.</param>
public class EvaluatorDin55980 (IDin55980DirectionCalculator din55980DirectionCalculator) : EvaluatorBase, IEvaluator
{
    private IDin55980DirectionCalculator directionCalculator = din55980DirectionCalculator;

    /// <summary>
    /// Calculates the DIN 55980 direction of the sample and returns its localized display text.
    /// </summary>
    /// <param name="sampleMeasurement">The measurement of the sample to be evaluated.</param>
    /// <param name="evaluationSettings">The settings that select the spectrum evaluation kind.</param>
    /// <param name="targetMeasurement">The measurement of the target standard. Not used by this evaluator.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The tolerance settings passed on to the resulting attribute.</param>
    /// <returns>A string attribute holding the direction display text.</returns>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // Only the sample is used. The direction is derived from its spectrum under the configured
        // evaluation kind.
        var overWhiteSpectrum = sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind);

        var spectrumDto = overWhiteSpectrum.Spectrum;

        Din55980DirectionEnum din55980DirectionEnum1 =
            this.directionCalculator.Calculate(spectrumDto);

        // The localized text is stored rather than the enum value. The attribute text therefore
        // changes with the resource culture.
        return CreateString(EvaluatorDin55980.GetDirectionDisplayString(
                din55980DirectionEnum1), AttributeTypeCore.Din55980,
            limitTolerance);
    }

    /// <summary>
    /// Returns the localized display text for the specified direction.
    /// </summary>
    /// <param name="direction">The direction to display.</param>
    /// <returns>The localized text, or an empty string when the direction is undefined.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown for an unknown direction.</exception>
    private static string GetDirectionDisplayString(Din55980DirectionEnum direction) => direction switch
    {
        Din55980DirectionEnum.Undefined => string.Empty,
        Din55980DirectionEnum.GreenG => LiteralsResx.GreenG,
        Din55980DirectionEnum.RedR => LiteralsResx.RedR,
        Din55980DirectionEnum.YellowGreenYG => LiteralsResx.YellowGreenYG,
        Din55980DirectionEnum.OrangeYR => LiteralsResx.OrangeYR,
        Din55980DirectionEnum.BlueGreenBG => LiteralsResx.BlueGreenBG,
        Din55980DirectionEnum.VioletBR => LiteralsResx.VioletBR,
        Din55980DirectionEnum.BlueB => LiteralsResx.BlueB,
        Din55980DirectionEnum.YellowY => LiteralsResx.YellowY,
        _ => throw new ArgumentOutOfRangeException()
    };
}
