using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Base for target spectra. A subclass supplies only the raw array, and this class applies the
/// format, geometry, instrument correction and Saunderson settings.
/// </summary>
public abstract class AttrTargetSpectrumBase : AttributeCore<ColibriSpectrumDto>, IJobMeasEvalAttr
{
    private readonly ISpectrumHelper spectrumHelper;
    private ColibriSpectrumDto? spectrum;

    protected AttrTargetSpectrumBase(ISpectrumHelper spectrumHelper)
    {
        this.spectrumHelper = spectrumHelper;
    }

    protected abstract double[]? GetTargetSpectralData();

    private ColibriSpectrumDto? Spectrum
    {
        get
        {
            // The value is cached until the attribute becomes dirty. A cached null is rebuilt on
            // every read.
            if (spectrum == null || IsDirty)
            {
                spectrum = CreateTargetSpectralData();
            }

            return spectrum;
        }
    }

    protected override ColibriSpectrumDto? CalculateValue()
    {
        return Spectrum;
    }

    private ColibriSpectrumDto? CreateTargetSpectralData()
    {
        var rawSpectrum = GetTargetSpectralData();
        
        // A missing raw spectrum gives null. Missing conditions, by contrast, throw, because a
        // spectrum without them cannot be interpreted.
        if (rawSpectrum is null)
        {
            return null;
        }

        var typedContextWithCheck = this.GetTypedContextWithCheck<IHasEvaluationCondition>();
        var evaluationCondition = typedContextWithCheck.EvaluationCondition;
        if (evaluationCondition is null)
        {
            throw new InvalidOperationException("No evaluationCondition defined!");
        }
        var hasFactsCondition= this.GetTypedContextWithCheck<IHasFactsCondition>();
        var factsCondition = hasFactsCondition.FactsCondition; 
        if (factsCondition is null)
        {
            throw new InvalidOperationException("No factsCondition defined!");
        }

        var evaluationSpectrumFormat = evaluationCondition.SpectrumFormat();

        // we need to support loading legacy spectra. Since we final data tables only support doubles we
        // support legacy formats that contain 36 values where the data is in every 10nm step.
        if (evaluationSpectrumFormat is null)
        {
            // Without a stored format, the format is inferred from the array length, for example
            // 36 values for the legacy 10 nm layout.
            evaluationSpectrumFormat = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(rawSpectrum.Length);
        }

        var spectrumFormat = evaluationSpectrumFormat.ToSpectrumFormat();

        // check if we need to convert the format - should not be the case as we store the measurements in the fixed format
        var spectrum = spectrumFormat == SpectrumFormat.Wildcard
            ? rawSpectrum
            : spectrumHelper.ConvertSpectrumFormat(rawSpectrum, spectrumFormat);


        // normally we don't want an instrument factor - it's always on one since we are working normalized
        // the instrument factor and instrument offset can be used when the spectrum data is recorded with an
        // instrument and was normalized to another instruments data.
        var instrumentFactor = evaluationCondition.InstrumentFactor;
        var instrumentOffset = evaluationCondition.InstrumentOffset;
        
        // An unset Saunderson flag means no correction is applied.
        var withSaundersonCorrection = evaluationCondition.ApplySaunderson ?? false;
        
        var specularGeometryType = factsCondition.GetSpecularGeometryType().ToColorQualitySpecularGeometryType();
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
        var instrumentSerialNumber = factsCondition.InstrumentSerialNumber ?? "";
        var spectrometerModelEnum = factsCondition.InstrumentType().ToCompute();
        
        var computeSpectrum = LegacySpectrumConverter.ConvertSpectrum(spectrum);
        var builder = new SpectrumDtoBuilder();
        var spectrumDtoBuilder = builder
            .WithSpectrum(computeSpectrum)
            .WithMeasurementGeometry(measurementGeometry)
            .WithInstrumentSerialNumber(instrumentSerialNumber)
            .WithInstrumentFactor(instrumentFactor)
            .WithInstrumentOffset(instrumentOffset)
            .MeasuredWithInstrumentModel(spectrometerModelEnum);
        // The correction is applied only when requested. The builder is reassigned in case
        // WithSaundersonCorrection returns a new instance.
        if (withSaundersonCorrection)
        {
            spectrumDtoBuilder = spectrumDtoBuilder.WithSaundersonCorrection();
        }

        var computeSpectrumDto = spectrumDtoBuilder.Build();
        return new ColibriSpectrumDto(computeSpectrumDto, spectrumFormat);
    }
}
