/*
 * Declares a translation lookup keyed by property type id and value, plus user-group checks
 * overloaded on an enumeration value or a type id.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

public interface IClassicCustomPropertyService
{
    string GetPropertyEnumerationTranslation(string propertyTypeId, string propertyValue);

    bool HasValidUserGroup(PropertyEnumeration enumValue);
    bool HasValidUserGroup(string propertyTypeId);
}
