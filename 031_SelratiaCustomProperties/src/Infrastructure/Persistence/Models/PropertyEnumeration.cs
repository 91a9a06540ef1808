using Selratia.CustomProperties.Domain;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
/// Defines a property type enumeration stored in the database.
/// </summary>
public class PropertyEnumeration
{
    /// <summary>
    /// Creates an instance of the <see cref="PropertyEnumeration" /> class to be used by EF.
    /// </summary>
    public PropertyEnumeration()
    {
    }

    /// <summary>
    /// Property enumeration OID.
    /// </summary>
    public Guid PropertyEnumerationOid { get; set; }

    /// <summary>
    /// Property type identifier.
    /// </summary>
    public string PropertyTypeId { get; set; }

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Property type value
    /// </summary>
    public string PropertyValue { get; set; }

    /// <summary>
    /// Property enumeration label.
    /// </summary>
    public string Label { get; set; }


    /// <summary>
    /// Determines the order the enumerations are shown in.
    /// </summary>
    public int? SortOrder { get; set; }

    /// <summary>
    /// Regular expression to limit the child enumerations based on the value.
    /// </summary>
    public string AllowedParentValuesRegEx { get; set; }


    // Navigation Properties

    /// <summary>
    /// Property type.
    /// </summary>
    public virtual PropertyType PropertyType { get; set; }

    #region Factory

    /// <summary>
    /// Create entity from database entity.
    /// </summary>
    /// <param name="propertyEnumerationEntity">Entity to take values from</param>
    public PropertyEnumeration(PropertyEnumerationEntity propertyEnumerationEntity) : this()
    {
        // Each call creates a fresh sequential identifier, so mapping the same domain entity twice
        // gives two distinct records. Sequential values keep SQL Server index inserts in order.
        PropertyEnumerationOid = MsSqlServerSequentialGuidCreator.NewGuid();
        // Only values are copied from the domain entity; the PropertyType navigation is left unset
        // here and is filled when the owning PropertyType builds its collection.
        PropertyTypeId = propertyEnumerationEntity.PropertyTypeId;
        PropertyValue = propertyEnumerationEntity.PropertyValue;
        Label = propertyEnumerationEntity.Label;
        SortOrder = propertyEnumerationEntity.SortOrder;
        AllowedParentValuesRegEx = propertyEnumerationEntity.AllowedParentValuesRegEx;
    }

    #endregion
}
