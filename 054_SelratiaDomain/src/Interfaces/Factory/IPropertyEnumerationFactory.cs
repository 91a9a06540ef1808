/*
 * Builds a PropertyEnumeration from its property type id, value, label, an optional sort order and
 * a regex string for allowed parent values.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPropertyEnumerationFactory : IEntityFactoryBase<PropertyEnumeration>
{
    PropertyEnumeration Create(
        string propertyTypeId,
        string propertyValue,
        string label,
        int? sortOrder,
        string allowedParentValuesRegEx
    );
}
