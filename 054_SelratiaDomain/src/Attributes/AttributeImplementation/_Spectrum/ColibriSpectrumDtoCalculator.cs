/*
 * Builds the spectrum DTO used by evaluation attributes from a raw measured spectrum. It checks
 * that the evaluation condition, facts condition, raw spectrum and sample kind exist, converts the
 * spectrum format, and resolves the specular geometry. A SpectrumDtoBuilder is then configured
 * with instrument data and optional Saunderson correction. When a target context exists, the
 * spectrum is first adjusted against the target through SpectrumAdjuster; otherwise it is used as
 * converted. The finished spectrum is paired with the chosen format in a ColibriSpectrumDto.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

public class ColibriSpectrumDtoCalculator
{
    private readonly IColibriLogger logger;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly SpectrumAdjuster spectrumAdjuster;

    public ColibriSpectrumDtoCalculator(
        IColibriLogger logger,
        ISpectrumHelper spectrumHelper,
        SpectrumAdjuster spectrumAdjuster)
    {
        this.logger = logger;
        this.spectrumHelper = spectrumHelper;
        this.spectrumAdjuster = spectrumAdjuster;
    }

    /// <summary>
    ///     If a target context is available, the sample spectral data will be adjusted against the target spectrum
    /// </summary>
    public ColibriSpectrumDto CalculateValue(
        IEvaluationCondition evaluationCondition,
        SpecularType specularType,
        IFactsCondition factsCondition,
        ReadOnlyColibriSpectrum rawSpectrum,
        IHasThicknessAndConcentration hasThicknessAndConcentration,
        IHasTargetContext hasTargetContext,
        ColibriSpectrumDto targetSpectrum,
        SeSampleKind? seSampleKind)
    {
        // Each required input is checked up front. A missing one is logged at debug level and
        // yields null, so downstream attributes see no spectrum rather than an exception.
        if (evaluationCondition == null)
        {
            logger.Debug("No evaluationCondition defined! Cannot get spectrum.");
            return null;
        }

        if (factsCondition == null)
        {
            logger.Debug("No factsCondition defined! Cannot get spectrum.");
            return null;
        }

        if (rawSpectrum == null)
        {
            logger.Debug("No spectral data found! Cannot get spectrum.");
            return null;
        }

        // The sample kind is required even when no target context exists, although only the
        // adjustment path consumes it.
        if (seSampleKind == null)
        {
            logger.Debug("No SampleKind found! Cannot get spectrum.");
            return null;
        }

        // A Wildcard format leaves the raw spectrum untouched; any other format is run through
        // ConvertSpectrumFormat first.
        var spectrumFormat = evaluationCondition.SpectrumFormat().ToSpectrumFormat();

        var convertedSpectralData =
            spectrumFormat == SpectrumFormat.Wildcard
                ? rawSpectrum
                : spectrumHelper.ConvertSpectrumFormat(rawSpectrum, spectrumFormat);

        var specularGeometryType = factsCondition.GetSpecularGeometryType().ToColorQualitySpecularGeometryType();
        // A combined D8SciSce geometry is narrowed to one component by the measurement's specular
        // type: SPIN selects D8Sci, and any other type selects D8Sce. A Wildcard geometry becomes
        // Undefined, and all other geometries pass through unchanged.
        if (specularGeometryType == ColorQualitySpecularGeometryType.D8SciSce)
        {
            specularGeometryType = specularType == SpecularType.SPIN
                ? ColorQualitySpecularGeometryType.D8Sci
                : ColorQualitySpecularGeometryType.D8Sce;
        }
        else if (specularGeometryType == ColorQualitySpecularGeometryType.Wildcard)
        {
            specularGeometryType = ColorQualitySpecularGeometryType.Undefined;
        }

        var meassurementGeometryType = specularGeometryType.ToCompute();
        // A missing serial number is replaced by an empty string before it reaches the builder.
        var instrumentSerialNumber = factsCondition.InstrumentSerialNumber ?? "";
        var modelEnum = factsCondition.InstrumentType().ToCompute();

        ISpectrumDtoBuilder builder = new SpectrumDtoBuilder();
        builder = builder
            .WithMeasurementGeometry(meassurementGeometryType)
            .WithInstrumentSerialNumber(instrumentSerialNumber)
            .WithInstrumentFactor(evaluationCondition.InstrumentFactor)
            .WithInstrumentOffset(evaluationCondition.InstrumentOffset)
            .MeasuredWithInstrumentModel(modelEnum);

        // ApplySaunderson is a nullable flag: only an explicit true adds the correction, while
        // null and false both skip it.
        if (evaluationCondition.ApplySaunderson == true)
        {
            builder = builder.WithSaundersonCorrection();
        }

        // Without a target context there is nothing to adjust against, so the converted spectrum
        // goes straight to the legacy conversion.
        if (hasTargetContext?.TargetContext == null)
        {
            logger.Debug("No target context available, cannot adjust spectrum");
            var calculatedData = LegacySpectrumConverter.ConvertSpectrum(convertedSpectralData);
            builder = builder.WithSpectrum(calculatedData);
        }
        else
        {
            // The target context must also carry thickness and concentration, because the adjuster
            // reads them. Any other context type raises an InvalidOperationException instead of
            // returning null.
            if (hasTargetContext.TargetContext is not IHasThicknessAndConcentration targetThicknessAndConcentration)
            {
                throw new InvalidOperationException("Given target context of Attribute does not implement IHasThicknessAndConcentration.");
            }

            // targetSpectrum may be null here. With an adjustment mode other than None, the
            // adjuster then logs an error and returns the spectrum unadjusted.
            var adjustedSpectrum = spectrumAdjuster.GetAdjustedSpectrum(
                convertedSpectralData,
                hasThicknessAndConcentration,
                targetSpectrum?.ToReadOnlySpectrum(),
                targetThicknessAndConcentration,
                evaluationCondition.GetSpectrumAdjustmentMode(),
                evaluationCondition.InstrumentFactor,
                evaluationCondition.InstrumentOffset,
                evaluationCondition.ApplySaunderson.GetValueOrDefault(),
                factsCondition,
                seSampleKind,
                evaluationCondition.StdIlluminant(),
                evaluationCondition.StdObserver());

            var calculatedData = LegacySpectrumConverter.ConvertSpectrum(adjustedSpectrum.ToArray());
            builder = builder.WithSpectrum(calculatedData);
        }

        // The bandpass state falls back to the enum's default value when the facts condition
        // leaves it null.
        builder.WithBandpassCorrectedState(factsCondition.BandpassCorrectedState.GetValueOrDefault().ConvertToCompute());
        
        // The stored format is the requested one, Wildcard included, even though a Wildcard
        // spectrum was passed through unconverted.
        return new ColibriSpectrumDto(
            builder.Build(),
            spectrumFormat);
    }
}
