/*
 * Immutable minimal image reference: image Oid, owning brand item Oid and name.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class ImageResponseDpo(Guid oid, Guid brandItemOid, string name) : IImageResponseDto
{
    public Guid Oid { get; } = oid;
    public Guid BrandItemOid { get; } = brandItemOid;
    public string Name { get; } = name;
}
