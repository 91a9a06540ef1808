/*
 * Copies a Colibri color DTO into the FromColibri color DTO. It rebuilds the RGB value, each
 * coordinate and each property as new FromColibri records and passes the other fields through as
 * they are. Only the cutoff goes through CutoffMapper.Map, so an unmapped cutoff throws instead of
 * producing a color.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Concerns.DaltelixHub;

public static class ColibriColorDtoMapper
{
    public static FromColibriColorDto Map(ColibriColorDto dto)
    {
        return new FromColibriColorDto(
            new FromColibriRgbDto(dto.Rgb.R, dto.Rgb.G, dto.Rgb.B),
            dto.Description,
            dto.Coordinates.Select(c =>
                new FromColibriColorCoordinateDto(c.CieL, c.CieA, c.CieB, c.C, c.H, c.IlluminantObserver)).ToList(),
            dto.Properties.Select(p =>
                new FromColibriColorPropertyDto(p.PropertyTypeId, p.Value)).ToList(),
            dto.MeasGeometryType,
            dto.Spectra,
            dto.SourceOid,
            dto.SourceName,
            dto.InstrumentType,
            dto.InstrumentSerialNumber,
            dto.Aperture,
            CutoffMapper.Map(dto.Cutoff),
            dto.Sku,
            dto.Gloss,
            dto.Contrast,
            dto.ShadeTolerances,
            dto.OffsetL,
            dto.OffsetA,
            dto.OffsetB,
            dto.OffsetGloss,
            dto.BandpassCorrected);
    }
}
