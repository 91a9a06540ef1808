using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;

using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Resolves the substrate spectrum from three sources in priority order: the substrate measurement,
/// the averaged print of the sequence evaluation, and the averaged print reached through the
/// target. It returns null when none of them yields a value.
/// </summary>
public class AttrSubstrateSpectrum : AttributeCore<ColibriSpectrumDto>, IJobMeasEvalAttr
{
    private readonly ISpectrumHelper spectrumHelper;
    private AttrSubstrateContext? attrSubstrateContext;
    private AttrSequenceEvaluationContext? attrSequenceEvaluationContext;
    private AttrTargetContext? attrTargetContext;


    public AttrSubstrateSpectrum(ISpectrumHelper spectrumHelper)
    {
        this.spectrumHelper = spectrumHelper;
    }

    /// <summary>
    /// All three contexts are watched, so a change in any of them marks this value dirty, even when
    /// an earlier source already produced the result.
    /// </summary>
    protected override void InitDependencies()
    {
        attrSubstrateContext = Context.GetOrCreateAttribute<AttrSubstrateContext>();
        WatchDependencyChanges(attrSubstrateContext);

        attrSequenceEvaluationContext = Context.GetOrCreateAttribute<AttrSequenceEvaluationContext>();
        WatchDependencyChanges(attrSequenceEvaluationContext);

        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override ColibriSpectrumDto? CalculateValue()
    {
        if (attrSubstrateContext?.Value != null)
        {
            // if a substrate measurement is available, we load the conditions from there
            return Create(
                attrSubstrateContext.Value.SpectralData,
                attrSubstrateContext.Value.FactsCondition,
                attrSubstrateContext.Value.EvaluationCondition);
        }

        // when we need to take the substrate spectrum from the avg print we don't have a substrate context available
        if (attrSequenceEvaluationContext?.Value != null)
        {
            // The averaged print spectrum comes back as a finished DTO, so it skips the format
            // conversion and geometry resolution done in Create.
            var attrSpectrumDto = attrSequenceEvaluationContext.Value.GetOrCreateAttribute<AttrAveragedPrintSpectrum>();
            if (attrSpectrumDto?.Value != null)
            {
                return attrSpectrumDto.Value;
            }
        }

        // when we only have a target we need to go through the attr averaged print spectrum
        return attrTargetContext?.Value?
            .GetOrCreateAttribute<AttrSequenceEvaluationContext>()?.Value?
            .GetOrCreateAttribute<AttrAveragedPrintSpectrum>()?.Value;
    }

    /// <summary>
    /// Builds the DTO from stored raw data. It returns null instead of throwing when either
    /// condition is missing, so the caller can fall through to no value.
    /// </summary>
    private ColibriSpectrumDto? Create(double[] rawSpectrum, IFactsCondition factsCondition,
        IEvaluationCondition evaluationCondition)
    {
        // either more or the most important conditions are missing
        if (factsCondition == null || evaluationCondition == null)
        {
            return null;
        }

        // the data is saved as double[] in the database but we have to pass the spectum format 
        // since zero is a valid value in spectrum data
        var spectrumFormat = evaluationCondition.SpectrumFormat().ToSpectrumFormat();
        // A Wildcard format passes the raw array through unchanged. Any other format is converted
        // so that zeros are read as data and not as missing values.
        var spectrum = spectrumFormat == SpectrumFormat.Wildcard
            ? rawSpectrum
            : spectrumHelper.ConvertSpectrumFormat(rawSpectrum, spectrumFormat);

        var specularGeometryType = factsCondition.GetSpecularGeometryType().ToColorQualitySpecularGeometryType();
        // A combined SCI/SCE geometry is narrowed to the single geometry the evaluation asks for.
        // SpIn selects SCI, and every other specular type selects SCE.
        if (specularGeometryType == ColorQualitySpecularGeometryType.D8SciSce)
        {
            specularGeometryType = (evaluationCondition.SpecularTypeEnum ==
                                    ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn)
                ? ColorQualitySpecularGeometryType.D8Sci
                : ColorQualitySpecularGeometryType.D8Sce;
        }
        else if (specularGeometryType == ColorQualitySpecularGeometryType.Wildcard)
        {
            // in simplified processes the specular type is set to undefined
            specularGeometryType = ColorQualitySpecularGeometryType.Undefined;
        }

        var measurementGeometry = specularGeometryType.ToCompute();
        // A missing serial number becomes an empty string so the builder never receives null.
        var instrumentSerialNumber = factsCondition.InstrumentSerialNumber ?? "";
        var spectrometerModelEnum = factsCondition.InstrumentType().ToCompute();
        var spectrumDtoBuilder = new SpectrumDtoBuilder()
            .WithMeasurementGeometry(measurementGeometry)
            .WithInstrumentSerialNumber(instrumentSerialNumber)
            .MeasuredWithInstrumentModel(spectrometerModelEnum);
        // note: we always need to convert the spectrum in order to provide it in the "legacy" format. Even if the actual 
        // spectrum format is equal to the measurement spectrum format.
        var legacySpectrum = LegacySpectrumConverter.ConvertSpectrum(spectrum);
        var computeSpectrumDto = spectrumDtoBuilder.WithSpectrum(legacySpectrum).Build();
        // The format is kept next to the DTO because the legacy conversion above drops it.
        return new ColibriSpectrumDto(computeSpectrumDto, spectrumFormat);
    }
}
