/*
 * Immutable holder for one B2BWs brand item: its Oid, name, owning brand Oid, the set of linked
 * standard Oids and its images, each fixed at construction.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades.B2BWs;

public class B2BWsBrandItemResponseDpo(
    Guid oid,
    string name,
    Guid brandOid,
    ISet<Guid> standardOids,
    IReadOnlyCollection<IImageResponseDto> images) : IB2BWsBrandItemResponseDto
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public Guid BrandOid { get; } = brandOid;
    public ISet<Guid> StandardOids { get; } = standardOids;
    public IReadOnlyCollection<IImageResponseDto> Images { get; } = images;
}
