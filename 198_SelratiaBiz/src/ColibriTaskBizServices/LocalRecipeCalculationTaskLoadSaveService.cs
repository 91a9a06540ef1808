/*
 * Narrows the shared recipe calculation task loading and saving to local tasks of the signed-in
 * user. The constructor hands every dependency to the base class. The overridden task type and
 * base filter set then restrict what is queried.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.ColibriTaskBizServices;

public class LocalRecipeCalculationTaskLoadSaveService : RecipeCalculationTaskLoadSaveService,
    ILocalRecipeCalculationTaskLoadSaveService
{
    /// <summary>
    /// Kept here as well as in the base, so the base filter can read the current user on each call.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public LocalRecipeCalculationTaskLoadSaveService(
        IRecipeCalculationTaskRepository
            recipeCalculationTaskRepositoryProxy,
        IColibriLoggerSingleton log,
        IRecipeCalculationTaskFactory
            recipeCalculationTaskFactory,
        IProductTemplateService productTemplateService,
        IApplicationLifetimeIdProvider applicationLifetimeIdProvider,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : base(
            recipeCalculationTaskRepositoryProxy,
            log,
            recipeCalculationTaskFactory,
            productTemplateService,
            applicationLifetimeIdProvider,
            colibriClaimsPrincipalProvider)
    {
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        // The message names the base class, not this derived one, and tags it with the Local task
        // type.
        log.Debug(
            $"Starting {nameof(RecipeCalculationTaskLoadSaveService)} of type {nameof(TaskType.Local)}.");
    }

    protected override TaskType Type => TaskType.Local; //override!

    /// <summary>
    /// Builds a new filter set on each call with two conditions: the Local type from Type and the
    /// user ID read from the principal at that moment. A change of signed-in user therefore shows
    /// up in the next query.
    /// </summary>
    protected override ColibriTaskFilterSet GetBaseColibriTaskFilterSet()
    {
        var baseFilterSets = new ColibriTaskFilterSet();
        baseFilterSets.AddTaskType(Type);
        baseFilterSets
            .AddColibriUserId(colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId());

        return baseFilterSets;
    }
}
