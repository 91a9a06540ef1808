/*
 * Links a property enumeration to a user group, both given by Guid, as a
 * PropertyEnumerationUserGroup.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPropertyEnumerationUserGroupFactory : IEntityFactoryBase<PropertyEnumerationUserGroup>
{
    PropertyEnumerationUserGroup Create
    (
        Guid propertyEnumerationOid,
        Guid colibriUserGroupOid
    );
}
