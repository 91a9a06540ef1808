/*
 * Immutable brand-item response whose constructor assigns every field once. It serves as the base
 * for the detailed and colour-quality item responses, which add their own collections on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class BrandItemResponseDto : IBrandItemResponseDto
{
    public BrandItemResponseDto(Guid oid, string id, string name, string description, string status,
        Guid directParentBrandOid, Guid rootBrandOid, ISet<Guid> cqJobTemplateOids, DateTime createdAt,
        ISet<Guid> standardOids,
        IEnumerable<CustomPropertyResponseDto> properties)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        // The template and standard id sets are stored by reference, not copied, and are not
        // checked for null.
        CqJobTemplateOids = cqJobTemplateOids;
        CreatedAt = createdAt;
        DirectParentBrandOid = directParentBrandOid;
        RootBrandOid = rootBrandOid;
        StandardOids = standardOids;
        // Properties is the only member that is copied: it becomes a new list, and null becomes
        // empty.
        Properties = properties?.ToList() ?? [];
    }

    public Guid Oid { get; }
    public string Id { get; }
    public string Name { get; }
    public string Description { get; }
    public string Status { get; }
    public Guid DirectParentBrandOid { get; }
    public Guid RootBrandOid { get; }
    public ISet<Guid> CqJobTemplateOids { get; }
    public DateTime CreatedAt { get; }

    [JsonConverter(typeof(ConcreteConverter<CustomPropertyResponseDto[]>))]
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }

    public ISet<Guid> StandardOids { get; }
}
