/*
 * Adjusts a sample spectrum against a target spectrum using a color strength calculation. It
 * derives defaulted thickness and concentration for sample and target. When the adjustment mode is
 * not None, it asks IColorStrengthCalculatorStateless first for parameters and then for the color
 * strength result, whose adjusted spectrum replaces the raw data. Each exit returns a new
 * ReadOnlyColibriSpectrum carrying the raw spectrum's specular type, whether the target was used,
 * and whether an instrument factor or offset was supplied.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Extensions;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

public class SpectrumAdjuster
{
    private readonly IColorStrengthCalculatorStateless colorStrengthCalculatorStateless;
    private readonly IColibriLogger logger;

    public SpectrumAdjuster(
        IColorStrengthCalculatorStateless colorStrengthCalculatorStateless,
        IColibriLogger logger)
    {
        this.colorStrengthCalculatorStateless = colorStrengthCalculatorStateless;
        this.logger = logger;
    }


    internal ReadOnlyColibriSpectrum GetAdjustedSpectrum(
        ReadOnlyColibriSpectrum rawSpectrum,
        IHasThicknessAndConcentration sampleThicknessAndConcentration,
        ReadOnlyColibriSpectrum targetSpectralData,
        IHasThicknessAndConcentration targetThicknessAndConcentration,
        SpectrumAdjustmentMode spectrumAdjustmentMode,
        double? instrumentFactor, double? instrumentOffset,
        bool? applySaundersonValue,
        IFactsCondition factsCondition,
        SeSampleKind? seSampleKind,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver)
    {
        // Starts from the raw spectrum, so the None mode and the missing-target path return its
        // values unchanged.
        var adjustedSpectralData = new ReadOnlyColibriSpectrum(rawSpectrum);

        var assignedConcentration = sampleThicknessAndConcentration?.Concentration;
        var assignedThickness = sampleThicknessAndConcentration?.Thickness;
        // Unlike the sample object, the target thickness and concentration object is dereferenced
        // without a null check, so callers must pass one.
        var targetConcentration = targetThicknessAndConcentration.Concentration;
        var targetThickness = targetThicknessAndConcentration.Thickness;

        // Missing values default to concentration 1.0 and thickness 0.0. For example, a sample
        // with no assigned values against a target at concentration 0.8 and thickness 25 gives
        // assigned 1.0 and 0.0 versus target 0.8 and 25.
        var corTargetConcentration = targetConcentration ?? 1.0;
        var corTargetThickness = targetThickness ?? 0.0;
        var corAssignedConcentration = assignedConcentration ?? 1.0;
        var corAssignedThickness = assignedThickness ?? 0.0;

        // True when either instrument setting is supplied; for example, factor null with offset
        // 0.0 still gives true.
        var instrumentFactorModified = instrumentFactor != null || instrumentOffset != null;

        var targetUsed = false;
        // None skips the calculation entirely and returns the raw data with targetUsed false.
        if (spectrumAdjustmentMode != SpectrumAdjustmentMode.None)
        {
            // A missing target spectrum is logged as an error, and the raw data is returned with
            // targetUsed false rather than throwing.
            if (targetSpectralData == null)
            {
                logger.Error("Could not retrieve target spectrum. Cannot adjust spectrum.");
                return new ReadOnlyColibriSpectrum(
                    adjustedSpectralData.ToArray(),
                    rawSpectrum.SpecularType,
                    targetUsed,
                    instrumentFactorModified);
            }

            // A null Saunderson flag counts as false.
            var applySaunderson = applySaundersonValue.GetValueOrDefault();
            int pseudoWhitebaceId = -1;
            // The default whitebase is sized to the target spectrum's point count and shares the
            // raw spectrum's specular type.
            var defaultWhitebase = Constants.Constants.DefaultWhitebaseReadOnlyColibriSpectrum(
                targetSpectralData.Count,
                rawSpectrum.SpecularType,
                targetUsed,
                instrumentFactorModified);
            // The parameter set is built from the mode's target color depth level, both spectra,
            // and the defaulted thickness and concentration values. The bandpass state is
            // converted from the facts condition for the spectrometer layer.
            var parameters =
                colorStrengthCalculatorStateless.GetParameters(
                    spectrumAdjustmentMode.TargetColorDepthLevel,
                    targetSpectralData,
                    adjustedSpectralData,
                    defaultWhitebase,
                    seSampleKind,
                    applySaunderson, pseudoWhitebaceId,
                    stdIlluminant,
                    stdObserver,
                    corTargetConcentration,
                    corTargetThickness,
                    corAssignedConcentration,
                    corAssignedThickness,
                    factsCondition.BandpassCorrectedState.ConvertToSpectrometer()
                );
            // The strength method taken from the adjustment mode selects the calculation, and its
            // AdjustedSpectrum becomes the new spectral data.
            var result =
                colorStrengthCalculatorStateless.CalculateColorStrength(spectrumAdjustmentMode.StrengthMethodEnum,
                    parameters);
            adjustedSpectralData = new ReadOnlyColibriSpectrum(
                result.AdjustedSpectrum.ToArray(),
                rawSpectrum.SpecularType,
                targetUsed,
                instrumentFactorModified);
            // Set only after a successful calculation, so the final return marks the target as
            // used even though the intermediate spectrum above still carries false.
            targetUsed = true;
        }

        // Rebuilt once more so that the returned spectrum carries the final targetUsed flag.
        return new ReadOnlyColibriSpectrum(
            adjustedSpectralData.ToArray(),
            rawSpectrum.SpecularType,
            targetUsed,
            instrumentFactorModified);
    }
}
