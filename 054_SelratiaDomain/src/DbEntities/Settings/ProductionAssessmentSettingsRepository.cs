/*
 * Adapts CorrectionWorkflowSettingsSaveLoadService to IProductionAssessmentSettingsRepository. The
 * constructor receives the service, and both methods forward to it with the caller's cancellation
 * token.
 */
namespace Selratia.Domain.DbEntities.Settings;

using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions.Settings;

public class ProductionAssessmentSettingsRepository : IProductionAssessmentSettingsRepository
{
    private readonly CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService;

    public ProductionAssessmentSettingsRepository(CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService)
    {
        this.correctionWorkflowSettingsSaveLoadService = correctionWorkflowSettingsSaveLoadService;
    }

    /// <summary>
    /// Returns the service's task directly without awaiting it, so this method adds no state
    /// machine or result handling. Creating any default is left to the service.
    /// </summary>
    public Task<ProductionAssessmentSettings> GetOrCreateProductionAssessmentSettingsAsync(CancellationToken cancellationToken = default)
    {
        return correctionWorkflowSettingsSaveLoadService.LoadSettingsOrCreateDefaultAsync(cancellationToken);
    }

    public Task SaveProductionAssessmentSettingsAsync(ProductionAssessmentSettings settings, CancellationToken cancellationToken = default)
    {
        return correctionWorkflowSettingsSaveLoadService.SaveSettingsAsync(settings, cancellationToken);
    }
}
