/*
 * Brand that may point to a parent brand through a nullable Guid, with the shared fields held by
 * the base class. The private constructor rebuilds stored rows. The public one assigns a
 * sequential Guid and the UTC creation time and rejects an empty id or name.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Services;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class SubBrand : AbstractBrand
{
    public Guid? ParentBrandOid { get; private set;  }

    private SubBrand(Guid oid, string id, string name, string description, string status,
        Guid? parentBrandOid, DateTime createdAt, Dictionary<string, string> propertyData) : base(oid, id,
        name, description, status, createdAt, propertyData)
    {
        ParentBrandOid = parentBrandOid;
    }
    
    public SubBrand(NotEmptyString id, NotEmptyString name, string description,
        Status status, Guid? parentBrandOid, Dictionary<string, string> propertyData) :
        this(SequentialGuidCreatorStatic.NewGuid(), id, name, description, status.ToString(),
            parentBrandOid, DateTime.UtcNow, propertyData)
    {
    }
}
