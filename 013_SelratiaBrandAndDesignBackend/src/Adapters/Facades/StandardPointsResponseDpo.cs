/*
 * Immutable link between a standard and the measurement points placed on one image of a brand
 * item, identified by standard, image and brand item Oids.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardPointsResponseDpo(Guid standardOid, Guid imageOid, Guid brandItemOid, IReadOnlyCollection<IPointResponseDto> measurementPoints)
    : IStandardPointResponseDto
{
    public Guid StandardOid { get; } = standardOid;
    public Guid ImageOid { get; } = imageOid;
    public Guid BrandItemOid { get; } = brandItemOid;
    public IReadOnlyCollection<IPointResponseDto> MeasurementPoints { get; } = measurementPoints;
}
