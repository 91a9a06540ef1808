/*
 * Adds filtered reads of SharedBlob records using the general FilterSet. Unlike most sibling
 * repositories, it declares no count methods.
 */
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISharedBlobRepository : IRepository<SharedBlob>
{
    Task<IList<SharedBlob>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
    IList<SharedBlob> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
