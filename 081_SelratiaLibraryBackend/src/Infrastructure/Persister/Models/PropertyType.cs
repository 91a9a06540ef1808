/*
 * Defines a property type: its text id, table, data type code, value bounds and pattern stored as
 * strings, label, ordering, flags and default, plus its allowed enumeration values.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class PropertyType
{
    /// <summary>
    /// Starts PropertyEnumeration as an empty set so values can be added at once.
    /// </summary>
    public PropertyType()
    {
        this.PropertyEnumeration = new HashSet<PropertyEnumeration>();
    }

    public Guid PropertyTypeOid { get; set; }

    public string PropertyTypeId { get; set; } = null!;

    public string? TableName { get; set; }

    public int DataType { get; set; }

    public string? MinValue { get; set; }

    public string? MaxValue { get; set; }

    public string? RegEx { get; set; }

    public string? DefaultLabel { get; set; }

    public int? SortOrder { get; set; }

    public bool? Private { get; set; }

    public bool? Mandatory { get; set; }

    public string? DefaultValue { get; set; }

    public string? ParentId { get; set; }

    public Guid? ContainerOid { get; set; }

    public virtual ICollection<PropertyEnumeration> PropertyEnumeration { get; set; }
}
