/*
 * Builds the hub's colour DTO from a stored sample by choosing one measurement, turning its
 * spectrum into a compute-layer spectrum DTO and deriving colour values from that DTO. Both
 * private helpers go through Calculate, which converts the hub illuminant/observer enum to the
 * compute enum and calculates CIE coordinates with a shared static calculator. CalculateRgb then
 * converts those coordinates to sRGB and keeps the integer channels. All other fields are copied
 * from the sample, the chosen measurement and its spectrum condition.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Services.Hub.Exceptions;
using Selratia.Services.Hub.Util.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Services.Hub.Util.Mappers;

public static class ColorMapper
{
    /// <summary>
    /// Static and shared by every call; only Calculate uses it.
    /// </summary>
    private static readonly CieCoordinateCalculator Calculator = new();

    /// <summary>
    /// Built once with a chromatic adaptation calculator; only CalculateRgb uses it.
    /// </summary>
    private static readonly RGBCoordinateCalculator RgbCalculator = new(new ChromaticAdaptationCalculator());

    private static CieCoordinatesDto Calculate(IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        return Calculator.CalculateFromSpectrum(spectrumDto,
            IlluminantObserverEnumComputeMapper.ToComputeEnum(illObsDtoEnum));
    }

    /// <summary>
    /// The returned coordinates carry the hub enum that was requested, not the compute enum used
    /// for the calculation.
    /// </summary>
    private static ColibriColorCoordinateDto CalculateCieCoordinates(
        IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        var colorCoordinates = Calculate(illObsDtoEnum, spectrumDto);
        return new ColibriColorCoordinateDto(colorCoordinates.L, colorCoordinates.a, colorCoordinates.b,
            colorCoordinates.C, colorCoordinates.h, illObsDtoEnum);
    }

    /// <summary>
    /// Runs its own CIE calculation, so an illuminant/observer that is also in the requested list
    /// is calculated twice.
    /// </summary>
    private static ColibriRgbDto CalculateRgb(IlluminantObserverDtoEnum illObsDtoEnum, SpectrumDto spectrumDto)
    {
        var colorCoordinates = Calculate(illObsDtoEnum, spectrumDto);
        var rgbCoordinates = RgbCalculator.SRgbFromXyz(colorCoordinates);
        return new ColibriRgbDto(rgbCoordinates.IntR, rgbCoordinates.IntG, rgbCoordinates.IntB);
    }

    /// <summary>
    /// Maps a sample to a hub colour: the measurement whose geometry matches the preferred one
    /// (else the first measurement) gives the spectra, conditions and gloss; Lab/LCh values are
    /// computed for each requested illuminant/observer and RGB for the RGB one. A sample without a
    /// spectrum throws <see cref="SpectrumNulLException"/>.
    /// </summary>
    public static ColibriColorDto Map(
        Sample sample,
        IList<IlluminantObserverDtoEnum> illuminantObservers,
        ISpectrumHelper spectrumHelper,
        IlluminantObserverDtoEnum rgbIllObs,
        string sku,
        SpecularGeometryType? preferredType,
        List<FromColibriToleranceDto> shadeTolerances,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator)
    {
        // With a null preferredType, the first measurement is taken directly. With a preferredType
        // set, a measurement whose condition has no geometry never matches, and having no match
        // also falls back to the first measurement. A null or empty Measurements list leaves
        // measurement null.
        var measurement = (preferredType == null
                              ? null
                              : sample.Measurements?.FirstOrDefault(m =>
                                  m.GetSpectrumCondition()?.GetSpecularGeometryType() == preferredType))
                          ?? sample.Measurements?.FirstOrDefault();
        // Throwing here means measurement is non-null where SpectraOverWhite and MeasurementExt
        // are read below.
        var spectrum = measurement?.GetSpectrum() ?? throw new SpectrumNulLException();
        var condition = spectrum.SpectrumCondition ?? throw new SpectrumNulLException();

        var spectralData = spectrumHelper.ConvertSpectrum(spectrum);
        var geometry = condition.GetSpecularGeometryType();
        var bandpass = condition.GetBandpassCorrectedState();
        // The instrument model is always RM43, whatever instrument type the condition reports.
        var spectrumDto = new SpectrumDtoBuilder()
            .WithSpectrum(spectralData)
            .MeasuredWithInstrumentModel(SpectrometerModelEnum.RM43)
            .WithMeasurementGeometry(MeasGeometryConverter.GetMeasGeometry(geometry))
            .WithBandpassCorrectedState(bandpass.ConvertToSpecify().ConvertToCompute())
            .Build();

        var filter = condition.GetFilterTypeCombined();
        // A sample that does not implement IHasOffset gets 0 for the L, a, b and gloss offsets.
        var offset = sample as IHasOffset;

        // The arguments are positional, so their order must follow the ColibriColorDto
        // constructor. Contrast is null for samples that do not implement IHasContrast.
        return new ColibriColorDto(
            CalculateRgb(rgbIllObs, spectrumDto),
            sample.Memo,
            illuminantObservers.Select(io => CalculateCieCoordinates(io, spectrumDto)).ToList(),
            sample.CustomProperties.Select(p => new ColibriPropertyDto(p.Key, p.Value?.PropertyValue)).ToList(),
            MeasurementGeometryMapper.Map(geometry),
            measurement.SpectraOverWhite.Select(spectrumHelper.ConvertSpectrum).ToArray(),
            sample.Oid,
            sample.Name,
            sku,
            condition.GetInstrumentType()?.InstrumentId,
            condition.GetInstrumentSerialNumber(),
            condition.GetAperture(),
            CutoffMapper.Map(filter?.Filter, filter?.FilterCutoff),
            measurement.MeasurementExt?.Gloss,
            (sample as IHasContrast)?.GetContrastOrDefault(),
            shadeTolerances,
            offset?.GetOffsetLOrDefault() ?? 0,
            offset?.GetOffsetAOrDefault() ?? 0,
            offset?.GetOffsetBOrDefault() ?? 0,
            offset?.GetOffsetGlossOrDefault() ?? 0,
            bandpass.ConvertToHubDto());
    }
}
