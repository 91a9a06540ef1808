/*
 * Creates link entities that tie one property enumeration to one user group, storing both Oids on
 * a new entity that carries its own new Oid.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class PropertyEnumerationUserGroupFactory : EntityFactoryBase<PropertyEnumerationUserGroup>, IPropertyEnumerationUserGroupFactory
    {
        #region IPropertyEnumerationUserGroupFactory

        public PropertyEnumerationUserGroup Create(
            Guid propertyEnumerationOid, Guid colibriUserGroupOid)
        {
            PropertyEnumerationUserGroup item = Create();
            item.PropertyEnumerationOid = propertyEnumerationOid;
            // The colibriUserGroupOid argument is stored in UserGroupOid, and neither Oid is
            // checked against Guid.Empty.
            item.UserGroupOid = colibriUserGroupOid;
            return item;
        }

        #endregion
    }
}
