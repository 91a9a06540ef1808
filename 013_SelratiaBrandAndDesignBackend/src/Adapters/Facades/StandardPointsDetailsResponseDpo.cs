/*
 * Extends the standard-points response with the record's own Oid, creation time and MeasureAverage
 * flag; standard, image, brand item and points go to the base class.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardPointsDetailsResponseDpo(Guid oid, DateTime createdAt, Guid standardOid, Guid imageOid, Guid brandItemOid, bool measureAverage, IReadOnlyCollection<IPointResponseDto> measurementPoints)
    : StandardPointsResponseDpo(standardOid, imageOid, brandItemOid, measurementPoints), IStandardPointsDetailsResponseDto
{
    public Guid Oid { get; } = oid;
    public DateTime CreatedAt { get; } = createdAt;
    public bool MeasureAverage { get; } = measureAverage;
}
