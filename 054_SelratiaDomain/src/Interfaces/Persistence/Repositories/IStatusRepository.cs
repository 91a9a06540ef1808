/*
 * Adds reads of Status records filtered by the general FilterSet, offered as a Task and as a
 * blocking call, with no count methods.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IStatusRepository : IRepository<Status>
{
    Task<IList<Status>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
    IList<Status> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
