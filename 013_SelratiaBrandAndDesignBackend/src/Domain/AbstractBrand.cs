/*
 * Holds the shared state of a brand-like entity: an Oid, a text id, name, description, a status
 * kept as a string, creation time and a free-form string map. Subclasses pass all of these through
 * the protected constructor. The mutators each overwrite one field. CreateBrandItem passes this
 * entity's Oid into each new BrandItem, and IsApproved compares the stored status text with the
 * name of the Approved enum member.
 */
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;
using NotEmptyString = Selratia.BrandAndDesign.Backend.Domain.Shared.NotEmptyString;
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Backend.Domain;

public abstract class AbstractBrand : IEntity, IEntityWithCustomProperties
{
    [Required]
    public Guid Oid { get; }
    [Required]
    public string Id { get; private set; }
    [Required]
    public string Name { get; private set; }
    [Required]
    public string Description { get; private set; }
    [Required]
    public string Status { get; private set; }

    [Required]
    public DateTime CreatedAt { get; private set; }
    public Dictionary<string, string> PropertyData { get; set; }

    protected AbstractBrand(Guid oid, string id, string name, string description, string status,DateTime createdAt, Dictionary<string, string> propertyData)
    {
        Oid = oid;
        Id = id;
        Name = name;
        Description = description;
        Status = status;
        CreatedAt = createdAt;
        PropertyData = propertyData;
    }

    public BrandItem CreateBrandItem(NotEmptyString id, NotEmptyString name, string description, Abstractions.Shared.Status status, Dictionary<string,string> propertyData) {
        return new BrandItem(id, name, description, status, Oid, propertyData);
    }

    public void Rename(string newName)
    {
        Name = newName;
    }
    public void ChangeDescription(string description)
    {
        Description = description;
    }
    public void ChangeStatus(string status) 
    {
        Status = status;
    }
    public void ChangePropertyData(string key, string newValue)
    {
        // Indexer assignment inserts a key that is absent and overwrites one that exists, so
        // ChangePropertyData("color", "red") on {"color": "blue"} leaves one entry holding "red".
        PropertyData[key] = newValue;
    }

    public Guid GetOid()
    {
        return Oid;
    }

    /// <summary>
    /// Because Status is plain text, this is an exact, case-sensitive match against the enum
    /// member's name.
    /// </summary>
    public bool IsApproved => Status == Abstractions.Shared.Status.Approved.ToString();
}
