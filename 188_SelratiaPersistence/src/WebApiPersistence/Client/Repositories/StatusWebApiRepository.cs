/*
 * Implements IStatusRepository for Status over the web API. All of its behaviour is inherited from
 * WebApiRepositoryBase, which receives the injected repository.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class StatusWebApiRepository(
        IEntityWebApiRepository<Status> repository
    )
    : WebApiRepositoryBase<Status>(repository),
        IStatusRepository
{
}
