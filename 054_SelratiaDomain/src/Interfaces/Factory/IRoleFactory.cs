/*
 * Builds a Role from a name and a description.
 */
using Selratia.Domain.DbEntities.UserAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IRoleFactory : IEntityFactoryBase<Role>
{
    Role Create(
        string name,
        string description);
}
