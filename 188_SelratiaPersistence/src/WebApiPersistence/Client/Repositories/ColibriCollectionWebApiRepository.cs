/*
 * Exposes ColibriCollection entities through the Web API base class; it declares no members of its
 * own, so every operation is inherited from WebApiRepositoryBase and the injected repository.
 */
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColibriCollectionWebApiRepository: WebApiRepositoryBase<ColibriCollection>,  IColibriCollectionRepository
    {
        public ColibriCollectionWebApiRepository(IEntityWebApiRepository<ColibriCollection> repository) : base(repository)
        {
        }
    }
}
