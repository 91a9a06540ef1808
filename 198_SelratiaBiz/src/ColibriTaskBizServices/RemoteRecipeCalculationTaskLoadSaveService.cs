/*
 * Specialises the recipe calculation task load and save service for remote tasks. Its type is
 * TaskType.Remote, so created tasks carry that type, and every status query, pending count and
 * navigation load is limited to remote tasks. The constructor passes its dependencies unchanged to
 * the base class and writes a debug line.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Biz.ColibriTaskBizServices;

public class RemoteRecipeCalculationTaskLoadSaveService : RecipeCalculationTaskLoadSaveService, IRemoteRecipeCalculationTaskLoadSaveService
{
    public RemoteRecipeCalculationTaskLoadSaveService(
        IRecipeCalculationTaskRepository recipeCalculationTaskRepository,
        IColibriLoggerSingleton log,
        IRecipeCalculationTaskFactory recipeCalculationTaskFactory,
        IProductTemplateService productTemplateService,
        IApplicationLifetimeIdProvider applicationLifetimeIdProvider,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
        : base(
            recipeCalculationTaskRepository: recipeCalculationTaskRepository,
            log: log,
            recipeCalculationTaskFactory: recipeCalculationTaskFactory,
            productTemplateService: productTemplateService,
            applicationLifetimeIdProvider: applicationLifetimeIdProvider,
            colibriClaimsPrincipalProvider: colibriClaimsPrincipalProvider)
    {
        log.Debug("Starting RecipeCalculationTaskLoadSaveService of type REMOTE.");
    }

    /// <summary>
    /// Stamped onto created tasks and used as the only task type in the base filter.
    /// </summary>
    protected override TaskType Type => TaskType.Remote;

    protected override ColibriTaskFilterSet GetBaseColibriTaskFilterSet()
    {
        // A new filter is built on every call because base methods add statuses, flags and limits
        // to it; a shared instance would collect them across calls.
        var result = new ColibriTaskFilterSet();
        result.AddTaskType(Type);
        return result;
    }
}
