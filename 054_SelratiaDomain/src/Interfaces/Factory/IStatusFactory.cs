/*
 * Supplies a new Status entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Factory;

public interface IStatusFactory : IEntityFactoryBase<Status>
{
    Status CreateStatus();
}
