/*
 * One allowed value and label for a property type, matched by PropertyTypeId, with sort order and
 * a pattern for allowed parent values.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class PropertyEnumeration
{
    public Guid PropertyEnumerationOid { get; set; }

    public string? PropertyTypeId { get; set; }

    public string? PropertyValue { get; set; }

    public string? Label { get; set; }

    public int? SortOrder { get; set; }

    public string? AllowedParentValuesRegEx { get; set; }
    public virtual PropertyType PropertyType { get; set; } = null!;
}
