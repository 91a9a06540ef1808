/*
 * Declares storage for production assessment settings: callers fetch them through a get-or-create
 * call, change the returned object, then pass it to the save call.
 */
using Selratia.Domain.DbEntities.Settings;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IProductionAssessmentSettingsRepository : ISuperBaseRepository
{
    Task<ProductionAssessmentSettings> GetOrCreateProductionAssessmentSettingsAsync(CancellationToken cancellationToken = default);
    Task SaveProductionAssessmentSettingsAsync(ProductionAssessmentSettings settings, CancellationToken cancellationToken = default);
}
