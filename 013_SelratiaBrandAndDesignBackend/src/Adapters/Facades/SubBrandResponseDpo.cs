/*
 * Immutable sub-brand response: Oid, id, name, description, status text, creation time, parent
 * brand Oid and custom properties. Description and ParentBrandOid are nullable; every value is set
 * once from the primary constructor.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class SubBrandResponseDpo(
    Guid oid,
    string id,
    string name,
    string? description,
    string status,
    DateTime createdAt,
    Guid? parentBrandOid,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties) : ISubBrandResponseDto
{
    public Guid Oid { get; } = oid;
    public string Id { get; } = id;
    public string Name { get; } = name;
    public string? Description { get; } = description;
    public string Status { get; } = status;
    public DateTime CreatedAt { get; } = createdAt;
    public Guid? ParentBrandOid { get; } = parentBrandOid;
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; } = properties;
}
