/*
 * Gives ISpectrumConditionRepository a web API implementation for SpectrumCondition. It adds no
 * members of its own, so all of its behaviour comes from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class SpectrumConditionWebApiRepository(
    IEntityWebApiRepository<SpectrumCondition> repository
    )
    :WebApiRepositoryBase<SpectrumCondition>(repository),
        ISpectrumConditionRepository
{
}
