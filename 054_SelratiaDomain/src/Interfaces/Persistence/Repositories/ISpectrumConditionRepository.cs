/*
 * Adds reads of SpectrumCondition records filtered by the general FilterSet, in awaitable and
 * blocking forms, with no count methods.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISpectrumConditionRepository : IRepository<SpectrumCondition>
{
    Task<IList<SpectrumCondition>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
    IList<SpectrumCondition> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
