/*
 * Supplies a bare Result entity from a parameterless method.
 */
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IResultFactory : IEntityFactoryBase<Result>
{
    Result CreateResult();
}
