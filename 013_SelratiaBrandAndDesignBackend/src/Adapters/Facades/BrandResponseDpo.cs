/*
 * Basic immutable brand response holding identity, text fields, an optional folder Oid, timestamps
 * and custom properties. The overview, details and folder-name variants inherit these nine values
 * through their base calls.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandResponseDpo(
    Guid oid,
    string id,
    string name,
    string description,
    string status,
    Guid? folderOid,
    DateTime createdAt,
    DateTime modifiedAt,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties
) : IBrandResponseDto
{
    public Guid Oid { get; } = oid;
    public string Id { get; } = id;
    public string Name { get; } = name;
    public string Description { get; } = description;
    public string Status { get; } = status;
    /// <summary>
    /// Nullable, and passed through unchanged from the constructor.
    /// </summary>
    public Guid? FolderOid { get; } = folderOid;
    public DateTime CreatedAt { get; } = createdAt;
    public DateTime ModifiedAt { get; } = modifiedAt;
    public IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; } = properties;
}
