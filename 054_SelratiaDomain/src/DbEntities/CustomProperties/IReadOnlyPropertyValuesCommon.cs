/*
 * Minimal pair of property type id and value, both as strings.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyValuesCommon
{
    string GetPropertyTypeId();
    string GetPropertyValue();
}
