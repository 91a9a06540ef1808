using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides a base implementation for evaluators that compute delta E Lab CH values between two
/// spectral measurements.
/// </summary>
/// <remarks>Derived classes should implement the abstract members to specify how the delta value
/// and attribute type are determined. This base class orchestrates the calculation of CIE coordinates and applies
/// colorimetric formulas, so that subclasses can focus solely on value extraction logic. This
/// class is suitable for evaluating color differences between measurements in various colorimetric
/// applications.</remarks>
/// <param name="cieCoordinateCalculator">The calculator used to convert spectral data into CIE Lab coordinates. Cannot be null.</param>
/// <param name="deltaECalculator">The calculator used to compute the delta E difference between two sets of Lab CH coordinates. Cannot be null.</param>
public abstract class EvaluatorDeltaLabChEBase(
    ICieCoordinateCalculator cieCoordinateCalculator,
    IDeltaECalculator deltaECalculator)
    : EvaluatorBase, IEvaluator
{    
    /// <summary>
    /// Retrieves the value associated with the specified delta E Lab CH result.
    /// </summary>
    /// <param name="difference">The delta E Lab CH result from which to extract the value. May be null.</param>
    /// <returns>A double-precision floating-point value that represents the extracted value from the specified result, or
    /// null if the input is null or does not contain a value.</returns>
    protected abstract double? GetValue(DeltaELabCHResultDto? difference);
    
    /// <summary>
    /// Gets the attribute type associated with this instance.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Calculates the color difference between the specified sample and target measurements, applying the given colorimetric
    /// evaluation settings and limit tolerance parameters.
    /// </summary>
    /// <remarks>The method determines the illuminant observer configuration from evaluation settings. The
    /// calculated color difference is interpreted in terms of the configured observer and evaluation kind. Results
    /// outside the specified tolerance are signaled via the returned attribute status.</remarks>
    /// <param name="sampleMeasurement">The measurement data for the sample whose color is being evaluated. Must not be null.</param>
    /// <param name="evaluationSettings">The settings that control the colorimetric evaluation, including illuminant observer and evaluation kind.</param>
    /// <param name="targetMeasurement">The measurement data for the target color standard. Must not be null.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The lower and upper tolerance limits used to determine whether the calculated color difference is considered acceptable.</param>
    /// <returns>An object containing the calculated color difference and associated evaluation result. The result indicates whether
    /// the difference is within the specified tolerance.</returns>
    /// <exception cref="ArgumentNullException">Thrown if targetMeasurement is null.</exception>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // Only the target is checked here. A null sample is not guarded and fails later, inside
        // the spectrum lookup or the coordinate calculation.
        ArgumentNullException.ThrowIfNull(targetMeasurement);
        // Sample and target must share one illuminant/observer. Otherwise the delta would compare
        // coordinates taken under different viewing conditions. IlluminantObserver1 is the only
        // one read.
        var illuminantObserver = evaluationSettings.IlluminantObserver1;

        // Target and sample use the same evaluation kind, so both spectra are taken over white in
        // the same way before conversion.
        var targetCie = cieCoordinateCalculator.CalculateFromSpectrum(
            targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            illuminantObserver);

        var sampleCie = cieCoordinateCalculator.CalculateFromSpectrum(
            sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            illuminantObserver);

        // The overload below fixes the argument order to target first, then sample. Deriving the
        // spectra here keeps that order the same for every caller.
        return Calculate(sampleCie, targetCie, limitTolerance);
    }

    /// <summary>
    /// Calculates the color difference between two color samples using CIE Lab CH values and the specified
    /// limit tolerance.
    /// </summary>
    /// <remarks>The method returns an object that encapsulates the computed value and supports both
    /// defined and undefined results. The 'Undefined' state typically applies to attribute types that do not
    /// require a calculated value. The 'Normal' state indicates that the computed value lies within the
    /// specified tolerance limits, while 'OutOfTolerance' indicates that it falls outside these
    /// limits.</remarks>
    /// <param name="sample">The color value to compare, represented in CIE Lab CH format. Must not be null.</param>
    /// <param name="target">The reference color value, represented in CIE Lab CH format. Must not be null.</param>
    /// <param name="limitTolerance">The acceptable tolerance range for the calculated color difference.</param>
    /// <returns>An object containing the calculated color difference and a status indicating whether the value is undefined,
    /// within tolerance, or outside tolerance.</returns>
    public IAttributeCore Calculate(IHasLabCh sample, IHasLabCh target, LimitToleranceDto limitTolerance)
    {
        // The target is passed first and the sample second. Swapping them flips the sign of the
        // signed components, such as the lightness or hue parts.
        var difference = deltaECalculator.Calculate(target, sample);

        // GetValue may return null. CreateDouble receives that null, so an absent component
        // becomes the attribute's undefined result rather than a zero.
        return CreateDouble(GetValue(difference), AttributeTypeCore, limitTolerance);
    }
}
