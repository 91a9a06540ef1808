/*
 * Builds one averaged spectrum for a sequence from the AttrSpectrum values of the measurement
 * contexts classified as substrate prints, and wraps it as a ColibriSpectrumDto. CalculateValue
 * gathers and sums the spectra, passing each through the spectrum helper with the first spectrum's
 * length, then divides by how many were actually added. Create2 converts the mean into the
 * evaluation condition's spectrum format and attaches geometry and instrument data from the facts
 * condition. Any exception during summing or building is logged and yields null. InitDependencies
 * registers no watches.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Computes an average spectrum from all substrate measurements of a sequence.
/// </summary>
public class AttrAveragedPrintSpectrum : AggregateAttribute<ColibriSpectrumDto>, IJobSequenceEvalAttr
{
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IColibriLogger colibriLogger;

    public AttrAveragedPrintSpectrum(IColibriLogger colibriLogger, ISpectrumHelper spectrumHelper)
    {
        this.colibriLogger   = colibriLogger;
        this.spectrumHelper = spectrumHelper;
    }

    protected override void InitDependencies()
    {
    }

    protected override ColibriSpectrumDto? CalculateValue()
    {
        // These are filled inside the filter lambda before the substrate test, so they come from
        // the first context visited, whether or not that context is a substrate.
        IFactsCondition? firstFactsCondition = null;
        IEvaluationCondition? firstEvaluationCondition = null;

        var attributes = AttributeCollectionContext.GetAttributes<AttrSpectrum, JobMeasEvalAttributeContext>(
            attributeContext =>
            {
                firstFactsCondition ??= attributeContext.FactsCondition;
                firstEvaluationCondition ??= attributeContext.EvaluationCondition;

                var metaData = attributeContext.MetaData;
                return metaData?.AsCmykPrint()?.Classification == PrintMeasurementClassification.Substrate;
            });
        // With no substrate spectra, or no conditions to build the result from, the value is null.
        if (attributes.Count == 0 || firstFactsCondition == null || firstEvaluationCondition == null)
        {
            return null;
        }

        var count = 0;

        var firstAttribute = attributes[0].Value;
        if (firstAttribute == null)
            return null;
        // The first attribute's spectral data length fixes the output length, and every spectrum
        // is handed to the helper with this length before it is added.
        var spectrum = new double[firstAttribute.SpectrumDto.SpectralData.Length];
        try
        {
            foreach (var attribute in attributes)
            {
                // Null values and empty spectral data are skipped and not counted, so they do not
                // enter the average.
                if (attribute.Value is not {} spectrumDto)
                    continue;
                
                if (spectrumDto.SpectrumDto.SpectralData.Length == 0)
                    continue;

                var colSpectrum = attribute.Value?.SpectrumDto.SpectralData;

                var raddedSpectrum = spectrumHelper.ConvertSpectrumFormat(colSpectrum, spectrum.Length);

                for (int i = 0; i < raddedSpectrum.Length; i++)
                {
                    spectrum[i] += raddedSpectrum[i];
                }

                // count holds only the spectra actually added, and it is the divisor below rather
                // than attributes.Count.
                count++;
            }

            for (int i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] /= count;
            }

            return Create2(spectrum, firstFactsCondition, firstEvaluationCondition);
        }
        catch (Exception ex)
        {
            colibriLogger.Error("Error calculating averages spectrum on sequence", ex);
            return null;
        }
    }

    private ColibriSpectrumDto Create2(double[] rawSpectrum, IFactsCondition factsCondition, IEvaluationCondition evaluationCondition)
    {
        var spectrumFormat = evaluationCondition.SpectrumFormat().ToSpectrumFormat();

        // Wildcard keeps the averaged data as it is; any other format is converted by the helper.
        var spectrumInSpectrumFormat = spectrumFormat == SpectrumFormat.Wildcard
                ? rawSpectrum
                : spectrumHelper.ConvertSpectrumFormat(rawSpectrum, spectrumFormat);

        var colorQualitySpecularGeometryType =
            factsCondition.GetSpecularGeometryType().ToColorQualitySpecularGeometryType();

        var colorQualitySpecularTypeEnum = factsCondition.SpecularType().ToColorQualitySpecularTypeEnum();
        // The combined D8SciSce geometry is narrowed by the specular type: SpIn gives D8Sci, and
        // anything else gives D8Sce.
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.D8SciSce)
            colorQualitySpecularGeometryType = colorQualitySpecularTypeEnum ==
                                               ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn
                ? ColorQualitySpecularGeometryType.D8Sci
                : ColorQualitySpecularGeometryType.D8Sce;
        else if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Wildcard)
            colorQualitySpecularGeometryType =
                ColorQualitySpecularGeometryType.Undefined; // in Domain there is no Wildcard

        var geometryType = colorQualitySpecularGeometryType.ToCompute();
        
        // A missing serial number becomes an empty string for the builder.
        var serial = factsCondition.InstrumentSerialNumber ?? "";
        var colibriInstrumentType = factsCondition.InstrumentType().ToCompute();

        var spectrumBuilder = new Compute.Services.Colorimetry.Spectrum.SpectrumDtoBuilder()
            .WithMeasurementGeometry(geometryType)
            .WithInstrumentSerialNumber(serial)
            .MeasuredWithInstrumentModel(colibriInstrumentType);

        var colibriSpectrum = Compute.Abstractions.Common.LegacySpectrumConverter.ConvertSpectrum(spectrumInSpectrumFormat);
        var spectrumDto = spectrumBuilder
            .WithSpectrum(colibriSpectrum)
            .Build();
        // The result carries the format actually used, so a Wildcard condition stays Wildcard
        // here.
        return new ColibriSpectrumDto(spectrumDto, spectrumFormat);
    }
}
