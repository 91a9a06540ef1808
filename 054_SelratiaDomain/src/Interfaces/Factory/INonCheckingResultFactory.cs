/*
 * Declares a Create that takes an existing Result and returns a Result.
 */
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface INonCheckingResultFactory : IEntityFactoryBase<Result>
    {
        Result Create(Result result);
    }
}
