/*
 * Adds a folder Oid to the base brand and builds sub-brands from it. The public constructor
 * generates the Oid, converts the status enum to its name and stamps CreatedAt with the current
 * UTC time. It then chains to the private constructor, which accepts every field exactly as given.
 */
using Selratia.BrandAndDesign.Backend.Services;
using NotEmptyString = Selratia.BrandAndDesign.Backend.Domain.Shared.NotEmptyString;
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class Brand : AbstractBrand
{
    [Required]
    public Guid FolderOid { get; private set; }

    private Brand(Guid oid, string id, string name, string description, string status, Guid folderOid, DateTime createdAt, Dictionary<string, string> propertyData)
        : base(oid, id, name , description, status, createdAt, propertyData)
    {
        FolderOid = folderOid;
    }

    public Brand(NotEmptyString id, NotEmptyString name, string description, Abstractions.Shared.Status status, Guid folderOid, Dictionary<string,string> propertyData)
        : this(SequentialGuidCreatorStatic.NewGuid(), id, name, description, status.ToString(), folderOid, DateTime.UtcNow, propertyData)
    {
    }

    public SubBrand CreateSubBrand(NotEmptyString subBrandId, NotEmptyString name, string description, Abstractions.Shared.Status status, Dictionary<string,string> propertyData) {
        // The new sub-brand receives this brand's Oid, so each sub-brand created here carries a
        // link back to the brand that made it.
        return new SubBrand(subBrandId, name, description, status, Oid, propertyData);
    }
}
