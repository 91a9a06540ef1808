/*
 * Extends the generic repository for ThicknessDefinition with reads and counts filtered by a
 * ThicknessDefinitionFilterSet. Each method comes as a Task-returning and a synchronous pair with
 * the same parameters.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IThicknessDefinitionRepository : IRepository<ThicknessDefinition>
{
	Task<IList<ThicknessDefinition>> GetByFilterAsync(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken);
	IList<ThicknessDefinition> GetByFilter(ThicknessDefinitionFilterSet filter, CancellationToken cancellationToken);
    Task<int> CountAsync(ThicknessDefinitionFilterSet filterSet,  CancellationToken cancellationToken);
    int Count(ThicknessDefinitionFilterSet filterSet,  CancellationToken cancellationToken);
}
