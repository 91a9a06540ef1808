/*
 * Copies a spectrum DTO from the API into the facade's SpectrumDpo field by field.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

namespace Selratia.BrandAndDesign.Backend.Adapters;

public static class SpectrumMapper
{
    public static SpectrumDpo Map(SpectrumDto dto)
    {
        return new SpectrumDpo(
            dto.Oid,
            dto.OverWhiteSpectrum ?? [],
            dto.GeometryType,
            dto.SpecularType,
            dto.InstrumentType,
            dto.InstrumentSerialNumber,
            dto.FilterType,
            dto.Aperture,
            dto.Mode
        );
    }
}
