/*
 * Copies a spectrum entry's spectral values and instrument settings, from instrument type through
 * serial number, field for field into the request-side spectrum DTO.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandItemShadeSpectrumMapper
{
    public static BrandItemShadeSpectrumDto Map(SpectrumDpo dto)
    {
        return new BrandItemShadeSpectrumDto(
            dto.SpectralValues,
            dto.InstrumentType,
            dto.FilterType,
            dto.Aperture,
            dto.Mode,
            dto.GeometryType,
            dto.SpecularType,
            dto.InstrumentSerialNumber
        );
    }
}
