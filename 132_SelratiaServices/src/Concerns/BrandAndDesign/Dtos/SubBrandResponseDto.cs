/*
 * Immutable response object for a child brand: the constructor copies the given values into
 * get-only properties. The custom properties carry a ConcreteConverter attribute naming the
 * concrete property array type behind the interface-typed collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// A child brand as the brand and design backend returns it inside a brand's details.
/// </summary>
public class SubBrandResponseDto : ISubBrandResponseDto
{
    public SubBrandResponseDto(Guid oid, string id, string name, string description, string status,
        DateTime createdAt, Guid? parentBrandOid, IEnumerable<CustomPropertyResponseDto> properties)
    {
        Oid = oid;
        // Id is a string kept alongside the Guid Oid; the two are stored independently.
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        CreatedAt = createdAt;
        // The parent brand OID is nullable.
        ParentBrandOid = parentBrandOid;
        // Properties are copied into a new list; null gives an empty collection.
        Properties = properties?.ToList() ?? [];
    }

    public Guid Oid { get; }
    public string Id { get; }
    public string Name { get; }
    public string Description { get; }
    public string Status { get; }
    public DateTime CreatedAt { get; }
    public Guid? ParentBrandOid { get; }

    [JsonConverter(typeof(ConcreteConverter<CustomPropertyResponseDto[]>))]
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }
}
