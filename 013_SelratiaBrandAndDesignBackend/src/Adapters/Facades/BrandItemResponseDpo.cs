/*
 * Read-only brand item response and the base for the item detail variants. It holds identity, text
 * fields, parent and root brand Oids, creation time, linked template and standard Oid sets, and
 * custom properties.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandItemResponseDpo(
    Guid oid,
    string id,
    string name,
    string description,
    string status,
    Guid directBrandOid,
    DateTime createdAt,
    ISet<Guid> cqJobTemplateOids,
    ISet<Guid> standardOids,
    Guid rootBrandOid,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties)
    : IBrandItemResponseDto
{
    /// <summary>
    /// Copy constructor that rebuilds an instance from another one's property values. The ISet and
    /// property collection references are shared with the source, so mutating a set through one
    /// instance affects both.
    /// </summary>
    public BrandItemResponseDpo(BrandItemResponseDpo dpo) :
        this(dpo.Oid, dpo.Id, dpo.Name, dpo.Description, dpo.Status,
            dpo.DirectParentBrandOid, dpo.CreatedAt, dpo.CqJobTemplateOids,
            dpo.StandardOids, dpo.RootBrandOid, dpo.Properties) { }

    public Guid Oid { get; } = oid;
    public string Id { get; } = id;
    public string Name { get; } = name;
    public string Description { get; } = description;
    public string Status { get; } = status;
    /// <summary>
    /// Set from the directBrandOid constructor parameter, which carries a different name from this
    /// property.
    /// </summary>
    public Guid DirectParentBrandOid { get; } = directBrandOid;
    public Guid RootBrandOid { get; } = rootBrandOid;
    public DateTime CreatedAt { get; } = createdAt;
    public ISet<Guid> CqJobTemplateOids { get; } = cqJobTemplateOids;
    public ISet<Guid> StandardOids { get; } = standardOids;
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; } = properties;
}
