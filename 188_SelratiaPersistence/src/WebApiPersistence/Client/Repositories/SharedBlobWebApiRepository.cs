/*
 * Implements ISharedBlobRepository for SharedBlob over the web API. Every operation is inherited
 * from WebApiRepositoryBase, which receives the injected repository.
 */
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class SharedBlobWebApiRepository(
    IEntityWebApiRepository<SharedBlob> repository
    )
    :WebApiRepositoryBase<SharedBlob>(repository),
        ISharedBlobRepository
{
}
