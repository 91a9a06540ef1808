using System.Linq;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;
using Selratia.Framework.SequentialGuids;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models;

/// <summary>
/// Project value type for property definition.
/// </summary>
public class PropertyType
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyType" /> class.
    /// </summary>
    public PropertyType()
    {
        // The collection starts out empty rather than null, so EF and callers can add enumerations
        // right away.
        PropertyEnumerations = new HashSet<PropertyEnumeration>();
        // Undefined is the starting value until a factory or EF sets the real data type.
        DataType = PropertyDataTypeEnum.Undefined;
    }

    /// <summary>
    /// Database identifier.
    /// </summary>
    public Guid PropertyTypeOid { get; set; }

    /// <summary>
    /// Property identifier.
    /// </summary>
    public string PropertyTypeId { get; set; }

    /// <summary>
    /// Database table link.
    /// </summary>
    public string TableName { get; set; }

    /// <summary>
    /// Date type of parameter.
    /// </summary>
    public PropertyDataTypeEnum DataType { get; set; }

    /// <summary>
    /// Minimum value of parameter.
    /// </summary>
    public string MinValue { get; set; }

    /// <summary>
    /// Maximum value of parameter.
    /// </summary>
    public string MaxValue { get; set; }

    /// <summary>
    /// Regular expression to test value of parameter.
    /// </summary>
    public string RegEx { get; set; }

    /// <summary>
    /// Default label for shown on configuration pages.
    /// </summary>
    public string DefaultLabel { get; set; }

    /// <summary>
    /// Determines the order the groups are shown in.
    /// </summary>
    public int? SortOrder { get; set; }

    /// <summary>
    /// Indicates, if the property is private, and not for default use.
    /// </summary>
    public bool? Private { get; set; }

    /// <summary>
    /// Indicates, if the property is mandatory and must be filled by the user.
    /// </summary>
    public bool? Mandatory { get; set; }

    /// <summary>
    /// Default value of the property.
    /// </summary>
    public string DefaultValue { get; set; }

    /// <summary>
    /// Entity identifier.
    /// </summary>
    public string ParentId { get; set; }

    /// <summary>
    /// Entity OID.
    /// </summary>
    public Guid? ContainerOid { get; set; }

    /// <summary>
    /// Regular expression to filter valid values.
    /// </summary>
    public string ParentValueRegEx { get; set; }

    /// <summary>
    /// Collection of <see cref="PropertyEnumeration"/>.
    /// </summary>
    public virtual ICollection<PropertyEnumeration> PropertyEnumerations { get; set; }

    #region Factory

    /// <summary>
    /// Create new instance from database entity.
    /// </summary>
    /// <param name="propertyType">Entity to read values from.</param>
    public PropertyType(PropertyTypeEntity propertyType) : this()
    {
        // A fresh sequential OID is made for every instance, so this constructor is only for new
        // records.
        PropertyTypeOid = MsSqlServerSequentialGuidCreator.NewGuid();
        PropertyTypeId = propertyType.PropertyTypeId;
        // The domain data type goes through the explicit mapping, which throws
        // ArgumentOutOfRangeException for any value it does not list.
        DataType = PropertyDataTypeEnumImplementation.FromEnum(propertyType.PropertyDataType);
        // All entity types are packed into the single TableName string column.
        TableName = PropertyEntityTypeImplementation.ListToString(propertyType.EntityTypes);
        DefaultLabel = propertyType.DefaultLabel;
        SortOrder = propertyType.SortOrder;
        DefaultLabel = propertyType.DefaultLabel;
        Private = propertyType.Private;
        Mandatory = propertyType.Mandatory;
        MinValue = propertyType.MinValue;
        MaxValue = propertyType.MaxValue;
        RegEx = propertyType.RegEx;
        DefaultValue = propertyType.DefaultValue;
        ParentId = propertyType.ParentId;
        ContainerOid = propertyType.ContainerOid;
        // The domain member is named ParentValuesRegEx, while this column is named
        // ParentValueRegEx.
        ParentValueRegEx = propertyType.ParentValuesRegEx;

        // Each enumeration gets its own new OID through its constructor. ToList materializes them
        // now, so later changes to the source sequence do not affect this entity.
        PropertyEnumerations = propertyType.PropertyEnumerations
            .Select(pe => new PropertyEnumeration(pe)).ToList();
    }

    #endregion
}
