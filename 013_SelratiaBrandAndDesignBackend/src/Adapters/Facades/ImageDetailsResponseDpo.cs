/*
 * Immutable image response that adds its standard points collection to the image Oid, owning brand
 * item Oid and name.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class ImageDetailsResponseDpo(
    Guid oid,
    Guid brandItemOid,
    string name,
    IReadOnlyCollection<IStandardPointResponseDto> standardPoints) : IImageDetailsResponseDto
{
    public Guid Oid { get; } = oid;
    public Guid BrandItemOid { get; } = brandItemOid;
    public string Name { get; } = name;
    public IReadOnlyCollection<IStandardPointResponseDto> StandardPoints { get; } = standardPoints;
}
