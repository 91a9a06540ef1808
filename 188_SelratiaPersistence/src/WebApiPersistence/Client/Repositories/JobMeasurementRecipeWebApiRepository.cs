/*
 * Serves JobMeasurementRecipe records under IJobMeasurementRecipeRepository with only the
 * operations inherited from WebApiRepositoryBase, adding no filter or count queries, and the
 * injected entity repository goes straight to the base constructor.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class JobMeasurementRecipeWebApiRepository : WebApiRepositoryBase<JobMeasurementRecipe>, IJobMeasurementRecipeRepository
    {
        public JobMeasurementRecipeWebApiRepository(IEntityWebApiRepository<JobMeasurementRecipe> repository) : base(repository)
        {
        }
    }
}
