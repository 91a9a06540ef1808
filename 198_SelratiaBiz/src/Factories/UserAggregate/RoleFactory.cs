/*
 * Creates a Role through the inherited base Create and sets its name and description from the
 * arguments, without validating either.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.UserAggregate
{
    public class RoleFactory : EntityFactoryBase<Role>, IRoleFactory
    {
        public Role Create(string name, string description)
        {
            var role = Create();
            role.Name = name;
            role.Description = description;
            return role;
        }
    }
}
