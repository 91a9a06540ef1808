/*
 * Immutable brand response holding the scalar brand fields and its custom properties, with every
 * value assigned once in the constructor. BrandDetailsResponseDto extends it with child
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Selratia.Services.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class BrandResponseDto : IBrandResponseDto
{
    public BrandResponseDto(Guid oid, string id, string name, string description, string status, Guid folderOid,
        DateTime createdAt, DateTime modifiedAt, IEnumerable<CustomPropertyResponseDto> properties)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        // The constructor takes a non-nullable Guid, so FolderOid always holds a value when built
        // this way, even though its type is Guid?.
        FolderOid = folderOid;
        CreatedAt = createdAt;
        ModifiedAt = modifiedAt;
        // The copy into a new list turns a null argument into an empty collection.
        Properties = properties?.ToList() ?? [];
    }

    public Guid Oid { get; }
    public string Id { get; }
    public string Name { get; }
    public string Description { get; }
    public string Status { get; }
    public Guid? FolderOid { get; }
    public DateTime CreatedAt { get; }
    public DateTime ModifiedAt { get; }

    [JsonConverter(typeof(ConcreteConverter<CustomPropertyResponseDto[]>))]
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }
}
