/*
 * Builds hub domain Color objects from two inbound DTOs and projects a Color back to the API
 * ColorDto. Colibri colours arrive with precomputed coordinates, which are copied and bound to the
 * new colour. Brand shade pushes carry raw legacy spectra, so their single coordinate is computed
 * here from the first spectrum under the requested illuminant/observer and bandpass state.
 * Measurement geometry, cutoff and bandpass values go through their own mappers in both
 * directions.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Services.Colorimetry;
using Selratia.ColorHub.Dtos;
using ColorDto = Selratia.ColorHub.Abstractions.Dtos.ColorDto;

namespace Selratia.ColorHub.Adapters;

public static class ColorMapper
{
    public static Color Map(FromColibriColorDto dto)
    {
        // Coordinates start as an empty list because each coordinate must be bound to this Color
        // instance, and that instance exists only after the constructor returns.
        var color = new Color(
            dto.SourceOid,
            dto.Spectra,
            MeasurementGeometryMapper.Map(dto.MeasGeometryType),
            new Rgb
            (
                dto.Rgb.R,
                dto.Rgb.G,
                dto.Rgb.B
            ),
            dto.InstrumentType,
            dto.InstrumentSerialNumber,
            dto.Aperture,
            CutoffMapper.Map(dto.Cutoff),
            dto.Gloss60,
            dto.Contrast,
            [],
            dto.BandpassCorrected.ConvertToDomain()
        );

        color.Coordinates = dto.Coordinates.Select(c => new ColorCoordinate(
            c.CieL,
            c.CieA,
            c.CieB,
            c.C,
            c.H,
            IlluminantObserverEnumMapper.ToHubDomainEnum(c.IlluminantObserver)
        ).BindToColor(color)).ToList();

        return color;
    }

    public static Color Map(BrandShadePushDto dto, IlluminantObserverEnum illuminantObserver)
    {
        // Convert all spectra to double arrays; the first one is used for the color coordinate calculation
        var firstSpectrumDoubleArrays = dto.Spectrum.Select(spec => LegacySpectrumConverter.ConvertSpectrum(spec.SpectralValues)).ToArray();
        // This is null for an empty Spectrum list, so the instrument fields below fall back to
        // empty strings. The coordinate calculation still reads index 0 of the converted array, so
        // it needs at least one spectrum.
        var firstSpectrum = dto.Spectrum.FirstOrDefault();
        var shadeId = dto.ShadeId;
        // Only one coordinate is stored, the one for the illuminantObserver argument, and no other
        // illuminants are computed here.
        return new Color(
            sourceOid: shadeId,
            spectralData: firstSpectrumDoubleArrays,
            measurementConditionsDto: MeasurementGeometryMapper.MapFromString(firstSpectrum?.GeometryType, firstSpectrum?.SpecularType),
            rgb: new Rgb(dto.R, dto.G, dto.B),
            instrumentType: firstSpectrum?.InstrumentType ?? string.Empty,
            instrumentSerialNumber: firstSpectrum?.InstrumentSerialNumber ?? string.Empty,
            aperture: firstSpectrum?.Aperture ?? string.Empty,
            cutoff: CutoffMapper.Map(dto.Cutoff),
            gloss60: dto.Gloss60,
            contrast: dto.Contrast,
            coordinates: [CalculateColorCoordinates(firstSpectrumDoubleArrays[0], illuminantObserver, dto.BandpassCorrected.ConvertToDomain())],
            hubBandpassCorrected: dto.BandpassCorrected.ConvertToDomain()
        );
    }

    public static ColorDto Map(Color color)
    {
        // The initializer copies no coordinates. SpectralData takes the value from
        // GetDefaultSpectralData, while Spectras carries the colour's full spectral data.
        return new ColorDto
        {
            Id = color.Id,
            SpectralData = color.GetDefaultSpectralData(),
            Spectras = color.SpectralData,
            MeasurementGeometry = MeasurementGeometryMapper.Map(color.MeasGeometryType),
            InstrumentType = color.InstrumentType,
            InstrumentSerialNumber = color.InstrumentSerialNumber,
            Aperture = color.Aperture,
            Cutoff = CutoffMapper.Map(color.Cutoff),
            Gloss60 = color.Gloss60,
            Contrast = color.Contrast,
            BandpassCorrected = color.BandpassCorrected.ConvertToDto()
        };
    }

    /// <summary>
    /// Creates a new CieCoordinateCalculator on each call and converts the hub illuminant and
    /// bandpass state to their compute equivalents. It then wraps the returned L, a, b, C and h in
    /// a ColorCoordinate tagged with the original hub illuminant, not the compute one.
    /// </summary>
    private static ColorCoordinate CalculateColorCoordinates(double[] spectralValues,
        IlluminantObserverEnum illuminantObserver, HubBandpassCorrectedState? bandpassCorrected)
    {
        // Calculate using ColorHub Compute Service
        var computeService = new CieCoordinateCalculator();
        var computeIlluminantEnum = IlluminantObserverHubComputeMapper.ToComputeEnum(illuminantObserver);

        var computeBandpassCorrected = bandpassCorrected.ConvertToCompute();

        CieCoordinatesDto dto = computeService.CalculateFromArray(spectralValues, computeIlluminantEnum, computeBandpassCorrected);

        return new ColorCoordinate(dto.L, dto.a, dto.b, dto.C, dto.h, illuminantObserver);
    }
}
