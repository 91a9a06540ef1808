/*
 * Serves JobSubstrate records under IJobSubstrateRepository with only what WebApiRepositoryBase
 * provides, and the constructor just passes the injected entity repository to the base class.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class JobSubstrateWebApiRepository : WebApiRepositoryBase<JobSubstrate>, IJobSubstrateRepository
    {
        public JobSubstrateWebApiRepository(IEntityWebApiRepository<JobSubstrate> repository) : base(repository)
        {
        }
    }
}
