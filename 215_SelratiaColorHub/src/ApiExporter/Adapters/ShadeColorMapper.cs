/*
 * Converts incoming shade measurements into FromColibriColorDto objects. Each shade's spectra are
 * flattened and converted by LegacySpectrumConverter, then wrapped with instrument, geometry and
 * bandpass data into a spectrum DTO. That spectrum yields CIE coordinates under the default
 * illuminant/observer for storage. It also yields a second CIE result under the RGB
 * illuminant/observer, which is turned into integer sRGB for the preview.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public class ShadeColorMapper
{
    /// <summary>
    /// Injected collaborators: the settings service supplies both illuminant/observer choices, and
    /// the builder and calculators do the spectral and colour computation.
    /// </summary>
    private readonly IPosSettingsService posSettingsService;
    private readonly ISpectrumDtoBuilder spectrumDtoBuilder;
    private readonly IRgbCoordinateCalculator rgbCoordinateCalculator;
    private readonly ICieCoordinateCalculator cieCoordinateCalculator;

    public ShadeColorMapper(
        IPosSettingsService posSettingsService, 
        ISpectrumDtoBuilder spectrumDtoBuilder,
        IRgbCoordinateCalculator rgbCoordinateCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator
    )
    {
        this.posSettingsService = posSettingsService;
        this.spectrumDtoBuilder = spectrumDtoBuilder;
        this.rgbCoordinateCalculator = rgbCoordinateCalculator;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
    }

    public async Task<List<FromColibriColorDto>> Map(IEnumerable<CreateShadeDto> shadeDtos)
    {
        // Both settings are read once per call and shared by every shade in the batch.
        var defaultIlluminantObserver = await posSettingsService.GetDefaultIlluminantObserver();
        var illuminantObserverCompute = IlluminantObserverHubComputeMapper.ToComputeEnum(defaultIlluminantObserver);
        var illuminantObserverDto = IlluminantObserverEnumMapper.ToDtoEnum(defaultIlluminantObserver);
        
        var rgbIlluminantObserver = await posSettingsService.GetRgbIlluminantObserver();

        var fromSelratiaColorDtos = shadeDtos.Select(dto =>
        {
            // The nested spectra are concatenated in order into one flat list before legacy
            // conversion.
            var legacySpectrum = LegacySpectrumConverter.ConvertSpectrum(dto.Spectra.SelectMany(innerArray => innerArray).ToList());
            var spectrumDto = spectrumDtoBuilder
                .WithSpectrum(legacySpectrum)
                .WithInstrumentSerialNumber(dto.InstrumentSerialNumber)
                .WithMeasurementGeometry(MeasurementGeometryMapper.MapToCompute(MeasurementGeometryMapper.Map(dto.Geometry)))
                .WithBandpassCorrectedState(dto.BandpassCorrected.ConvertToDomain().ConvertToCompute())
                .Build();
            
            // Two CIE results are computed, because the stored coordinates use the default
            // illuminant/observer while the preview RGB uses the separately configured RGB one.
            var cieCoordinatesDto = cieCoordinateCalculator.CalculateFromSpectrum(spectrumDto, illuminantObserverCompute);
            var cieCoordinatesDtoRgbIlluminant = cieCoordinateCalculator.CalculateFromSpectrum(spectrumDto, IlluminantObserverHubComputeMapper.ToComputeEnum(rgbIlluminantObserver));
            var rgbCoordinatesDto = rgbCoordinateCalculator.SRgbFromXyz(cieCoordinatesDtoRgbIlluminant);
            
            // Each output holds exactly one coordinate entry, tagged with the default
            // illuminant/observer. Properties and tolerances start as empty lists, the id is
            // Guid.Empty, and the four numeric arguments are zero.
            return new FromColibriColorDto(
                new FromColibriRgbDto(rgbCoordinatesDto.IntR, rgbCoordinatesDto.IntG, rgbCoordinatesDto.IntB),
                dto.Description,
                new List<FromColibriColorCoordinateDto>
                {
                    new FromColibriColorCoordinateDto(cieCoordinatesDto.L, cieCoordinatesDto.a, cieCoordinatesDto.b,
                        cieCoordinatesDto.C, cieCoordinatesDto.h,
                        illuminantObserverDto)
                },
                new List<FromColibriColorPropertyDto>(),
                dto.Geometry,
                dto.Spectra,
                Guid.Empty,
                dto.SourceName,
                dto.InstrumentTypeId,
                dto.InstrumentSerialNumber,
                dto.Aperture,
                dto.Cutoff,
                dto.Sku,
                null,
                null,
                new List<FromColibriToleranceDto>(),
                0,
                0,
                0,
                0,
                dto.BandpassCorrected
            );
        }).ToList();
        
        // ToList has already run the lazy Select, so every calculation finishes before the method
        // returns.
        return fromSelratiaColorDtos;
    }
}
