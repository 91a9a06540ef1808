/*
 * Domain entity for a brand item, holding its identity, text fields, status name, owning brand and
 * custom properties. It also holds the ids of linked job templates, standards and images. New
 * items get a sequential Guid and the UTC creation time, while the protected constructor rebuilds
 * existing ones. Mutators change fields in place, and the set-based methods return the same
 * instance so calls can be chained.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Domain;

public class BrandItem : IEntity, IEntityWithCustomProperties
{
    [Required] public Guid Oid { get; private set; }
    [Required] public string Id { get; private set; }
    [Required] public string Name { get; private set; }
    [Required] public string Description { get; private set; }

    [Required] public string Status { get; private set; }

    [Required] public Guid BrandOid { get; private set; }
    [Required] public DateTime CreatedAt { get; private set; }

    public ISet<Guid> CqJobTemplateOids { get; private set; } //Not required because a BrandItem can be disassociated from a CqJobTemplate
    public List<Guid> ImageOids { get; private set; }

    public ISet<Guid> StandardOids { get; private set; }
    public Dictionary<string, string> PropertyData { get; set; }


    /// <summary>
    /// Starts every collection empty, so linked ids arrive only through the methods below;
    /// propertyData is kept as the given reference.
    /// </summary>
    protected BrandItem(Guid oid, string id, string name,
        string description, string status, Guid brandOid, DateTime createdAt, Dictionary<string, string> propertyData)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        BrandOid = brandOid;
        CreatedAt = createdAt;
        CqJobTemplateOids = new HashSet<Guid>();
        StandardOids = new HashSet<Guid>();
        ImageOids = new List<Guid>();
        PropertyData = propertyData;
    }
    
    /// <summary>
    /// Converting id and name to NotEmptyString rejects null or empty values here; the Status enum
    /// is stored as its name string.
    /// </summary>
    public BrandItem(NotEmptyString id, NotEmptyString name,
        string description, Status status, Guid brandOid, Dictionary<string, string> propertyData) :
        this(SequentialGuidCreatorStatic.NewGuid(), id, name, description, status.ToString(), brandOid,
            DateTime.UtcNow, propertyData)
    {
    }

    public BrandItem AssociateWithCqJobTemplate(IList<Guid> cqJobTemplateIds)
    {
        // Guid.Empty entries are dropped and the set ignores ids already present, so associating
        // [a, Guid.Empty, a] adds only a.
        CqJobTemplateOids.UnionWith(cqJobTemplateIds.Where(x => x != Guid.Empty));
        return this;
    }

    /// <summary>
    /// The Change methods for name, id, status and description take plain strings, so the non-empty
    /// check made at construction is not repeated.
    /// </summary>
    public void ChangeName(string  newName)
    {
        Name = newName;
    }
    
    public void ChangeBrandOid(Guid newBrandOid)
    {
        BrandOid = newBrandOid;
    }

    public void ChangeId(string  newId)
    {
        Id = newId;
    }

    public void ChangeStatus(string newStatus)
    {
        Status = newStatus;
    }

    public void ChangeDescription(string newDescription)
    {
        Description = newDescription;
    }

    public void ChangePropertyData(string key, string value)
    {
        // The indexer adds the key or overwrites its existing value.
        PropertyData[key] = value;
    }

    public void AddImage(BrandItemImage image)
    {
        // The count is checked before adding, so at most ten ids are held: with ten already
        // present, the next call throws and reports 10.
        if(ImageOids.Count >= 10)
            throw new MaximumImagesLimitReachedException(ImageOids.Count);
        
        ImageOids.Add(image.Oid); 
    }

    public void DeleteImage(BrandItemImage image)
    {
        // Removes only the first matching id and does nothing if it is absent.
        ImageOids.Remove(image.Oid);
    }

    public BrandItem AddStandards(IEnumerable<Guid> standardOids)
    {
        StandardOids.UnionWith(standardOids.Where(x => x != Guid.Empty));
        return this;
    }
    
    public BrandItem RemoveStandards(IEnumerable<Guid> standardOids)
    {
        // Ids that are not in the set are ignored.
        StandardOids.ExceptWith(standardOids);
        return this;
    }

    public BrandItem RemoveCqJobTemplates(IEnumerable<Guid> cqJobTemplateOids)
    {
        CqJobTemplateOids.ExceptWith(cqJobTemplateOids);
        return this;
    }

    public Guid GetOid() { return Oid; }
}
