/*
 * One selectable property value with its label, an optional sort order and an optional regex
 * string.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyEnumeration
{
    string GetPropertyValue();
    string GetLabel();
    int? GetSortOrder();
    string? GetAllowedParentValuesRegEx();
}
