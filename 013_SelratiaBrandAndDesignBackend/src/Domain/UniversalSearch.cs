/*
 * Flattened entity combining brands, sub-brands and brand items for searching, with a
 * Discriminator string telling which kind each row is. The private constructor rebuilds stored
 * rows as they are. The public one takes the Oid from the caller, requires a non-empty id, name
 * and description, and turns the status and kind enums into their names.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class UniversalSearch : IEntity, IEntityWithCustomProperties
{
    public Guid Oid { get; private set; }
    public string Id { get; private set;  }
    public string Name { get; private set;  }
    public string Description { get; private set; }
    public string Status { get; private set; }
    public DateTime CreatedAt { get; private set; }
    public DateTime ModifiedAt { get; private set; }
    public Guid ParentBrandOid { get; private set; }
    /// <summary>
    /// FolderOid may be null, while ParentBrandOid always holds a value.
    /// </summary>
    public Guid? FolderOid { get; private set; }
    public string Discriminator { get; private set; }

    private UniversalSearch(Guid oid, string id, string name,
        string description, string status, DateTime createdAt, Guid? folderOid,
        string discriminator, Guid parentBrandOid, DateTime modifiedAt, Dictionary<string, string> propertyData)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        CreatedAt = createdAt;
        FolderOid = folderOid;
        Discriminator = discriminator;
        ParentBrandOid = parentBrandOid;
        ModifiedAt = modifiedAt;
        PropertyData = propertyData;
    }

    /// <summary>
    /// Unlike the other entities, no Guid is generated here; the caller's oid and both timestamps
    /// are used as given.
    /// </summary>
    public UniversalSearch(Guid oid, NotEmptyString id, NotEmptyString name,
        NotEmptyString description, Status status, DateTime createdAt,
        UniversalSearchDiscriminator discriminator, Guid? folderOid, Guid parentBrandOid, DateTime modifiedAt,
        Dictionary<string, string> propertyData)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status.ToString();
        CreatedAt = createdAt;
        FolderOid = folderOid;
        ParentBrandOid = parentBrandOid;
        ModifiedAt = modifiedAt;
        // Each known kind maps to its own name, for example SubBrand becomes "SubBrand"; any other
        // value throws ArgumentOutOfRangeException.
        Discriminator = discriminator switch
        {
            UniversalSearchDiscriminator.BrandItem => UniversalSearchDiscriminator.BrandItem.ToString(),
            UniversalSearchDiscriminator.Brand => UniversalSearchDiscriminator.Brand.ToString(),
            UniversalSearchDiscriminator.SubBrand => UniversalSearchDiscriminator.SubBrand.ToString(),
            _ => throw new ArgumentOutOfRangeException(nameof(discriminator), discriminator, null)
        };
        PropertyData = propertyData;
    }

    /// <summary>
    /// The property dictionary is kept as the given reference and can be replaced through its
    /// public setter.
    /// </summary>
    public Dictionary<string, string> PropertyData { get; set; }
    public Guid GetOid()
    {
        return Oid;
    }
}
