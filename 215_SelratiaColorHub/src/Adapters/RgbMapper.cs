/*
 * Copies the R, G and B channels unchanged between the external RGB DTO, the domain Rgb and the
 * POS RGB DTO. ToRgbDto is written as an extension method on Rgb.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Adapters;

public static class RgbMapper
{
    public static Rgb Map(FromColibriRgbDto dto)
    {
        return new Rgb(dto.R, dto.G, dto.B);
    }

    public static PosRgbDto ToRgbDto(this Rgb rgb)
    {
        return new PosRgbDto(rgb.R, rgb.G, rgb.B);
    }
}
