/*
 * Creates, loads, saves and changes the status of recipe calculation tasks through a repository,
 * for one task type chosen by a subclass. Subclasses supply Type and a base filter. Every status
 * query, pending count and navigation load starts from that filter; loading by oid does not. Each
 * status setter follows the same path: it loads the task by oid without its events, changes fields
 * in memory, then writes the task back through SaveAsync. CreateTaskFromProductTemplate only
 * builds a task in memory, and nothing is stored until SaveAsync is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.ColibriTaskBizServices;

public abstract class RecipeCalculationTaskLoadSaveService : IRecipeCalculationTaskLoadSaveService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IRecipeCalculationTaskFactory recipeCalculationTaskFactory;
    private readonly IProductTemplateService productTemplateService;
    private readonly IApplicationLifetimeIdProvider applicationLifetimeIdProvider;
    private readonly IRecipeCalculationTaskRepository recipeCalculationTaskRepository;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    /// <summary>
    /// Stamped onto every task built by CreateTaskFromProductTemplate.
    /// </summary>
    protected abstract TaskType Type { get; }
    /// <summary>
    /// Callers add statuses, flags and limits to the returned filter, so each call needs a fresh
    /// instance.
    /// </summary>
    protected abstract ColibriTaskFilterSet GetBaseColibriTaskFilterSet();

    protected RecipeCalculationTaskLoadSaveService(
        IRecipeCalculationTaskRepository recipeCalculationTaskRepository,
        IColibriLoggerSingleton log,
        IRecipeCalculationTaskFactory recipeCalculationTaskFactory,
        IProductTemplateService productTemplateService,
        IApplicationLifetimeIdProvider applicationLifetimeIdProvider,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.log = log;
        this.recipeCalculationTaskFactory = recipeCalculationTaskFactory;
        this.productTemplateService = productTemplateService;
        this.applicationLifetimeIdProvider = applicationLifetimeIdProvider;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.recipeCalculationTaskRepository = recipeCalculationTaskRepository;
    }

    /// <summary>
    /// Builds a task in Created status with the current user, the app lifetime id as issuer and the
    /// current UTC start time. The task holds the result of MakeExactCopySlow rather than the
    /// template that was passed in. It throws if the user id cannot be read.
    /// </summary>
    public RecipeCalculationTask CreateTaskFromProductTemplate(ProductTemplate productTemplate)
    {
        var createdRecipeCalculationTask = recipeCalculationTaskFactory.CreateRecipeCalculationTask();
        createdRecipeCalculationTask.Name = productTemplate.Name;
        createdRecipeCalculationTask.ProductTemplate = productTemplateService.MakeExactCopySlow(productTemplate);
        createdRecipeCalculationTask.Status = ColibriTaskStatus.Created.Status;
        createdRecipeCalculationTask.TimeStarted = DateTime.UtcNow;
        createdRecipeCalculationTask.ColibriUser = GetCurrentColibriUser();
        createdRecipeCalculationTask.IssuerId = GetCurrentIssuerId();
        createdRecipeCalculationTask.TaskType = Type;
        return createdRecipeCalculationTask;
    }

    public async Task<bool> SaveAsync(RecipeCalculationTask recipeCalculationTask, CancellationToken cancellationToken)
    {
        // Returns true for any nonzero repository result and false for zero.
        return await recipeCalculationTaskRepository.SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false) != 0;
    }

    public async Task<RecipeCalculationTask?> LoadAsync(Guid oid, bool doNotIncludeColibriTaskEvents, CancellationToken cancellationToken)
    {
        // Filters on the oid alone, without the subclass's base filter, so a task of any type with
        // that oid can be returned. The result is null when nothing matches.
        var filter = new ColibriTaskFilterSet(new[] { oid })
        {
            ExcludeColibriTaskEvents = doNotIncludeColibriTaskEvents
        };
        var recipeCalculationTasks = await recipeCalculationTaskRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        return recipeCalculationTasks.FirstOrDefault();
    }

    public async Task<IList<RecipeCalculationTask>> LoadAsync(ColibriTaskStatus colibriTaskStatus, CancellationToken cancellationToken)
    {
        return await LoadAsync(new[] { colibriTaskStatus }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<IList<RecipeCalculationTask>> LoadAsync(IEnumerable<ColibriTaskStatus> colibriTaskStates, CancellationToken cancellationToken)
    {
        // All given statuses go into one filter built from the subclass's base filter, and task
        // events are always left out here.
        var filter = GetBaseColibriTaskFilterSet();
        filter.ExcludeColibriTaskEvents = true;
        foreach (var state in colibriTaskStates)
        {
            filter.AddStatus(state);
        }
        return await recipeCalculationTaskRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
    }

    public async Task<IList<RecipeCalculationTask>> LoadAllTasksForNavigationAsync(CancellationToken cancellationToken)
    {
        return await recipeCalculationTaskRepository.GetByFilterAsync(GetNavigationFilterSet(), cancellationToken).ConfigureAwait(false);
    }

    public async Task DeleteTaskFromDbAsync(Guid recipeCalculationTaskOid, CancellationToken cancellationToken)
    {
        // The null-forgiving operator means an unknown oid shows up as a NullReferenceException on
        // the next line; it is not handled as a case.
        var recipeCalculationTask = await LoadAsync(recipeCalculationTaskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        // Marks the entity itself as Deleted through its tracking state, unlike
        // SetTaskStatusDeletedAsync, which only changes Status. The save goes straight to the
        // repository and its result is not checked.
        recipeCalculationTask!.TrackingState = Selratia.Domain.Abstractions.Tracking.TrackingState.Deleted;
        // Empties the loaded task's event collection before it is saved.
        recipeCalculationTask.ColibriTaskEvents.ClearIKnowWhatIAmDoing();
        await recipeCalculationTaskRepository.SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);

        log.DebugFormat("Deleted RecipeCalculationTask '{0}'", recipeCalculationTaskOid);
    }

    public async Task SetTaskStatusFinishedAsync(Guid recipeCalculationTaskOid, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(recipeCalculationTaskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.Status = ColibriTaskStatus.Finished.Status;
        // Overwrites any earlier finish time with the current UTC time.
        recipeCalculationTask.TimeFinished = DateTime.UtcNow;
        // Unlike SetTaskStatusErrorAsync, this does not create a missing result, so a task without
        // RecipeCalculationTaskResult throws here.
        recipeCalculationTask.RecipeCalculationTaskResult!.RecipeCalculationTimeEstimate = TimeSpan.Zero;
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    public async Task SetTaskStatusErrorAsync(Guid recipeCalculationTaskOid, string reason, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(recipeCalculationTaskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.Status = ColibriTaskStatus.Error.Status;
        // Appends each reason followed by a newline and a space. For example, an existing log "a\n
        // " plus reason "b" becomes "a\n b\n ". A null log yields just "b\n ".
        recipeCalculationTask.TaskLog += reason + "\n ";
        // Creates an empty result when none exists so the estimate can be zeroed on the next line.
        recipeCalculationTask.RecipeCalculationTaskResult ??= new RecipeCalculationTaskResult();
        recipeCalculationTask.RecipeCalculationTaskResult.RecipeCalculationTimeEstimate = TimeSpan.Zero;
        
        // Keeps an earlier finish time; only a task without one gets the current UTC time.
        recipeCalculationTask.TimeFinished ??= DateTime.UtcNow;
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }
    
    public async Task SetTaskStatusCancellationRequestedAsync(Guid taskOid, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(taskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.Status = ColibriTaskStatus.CancellationRequested.Status;
        // Overwrites any previous finish time, as SetTaskStatusCancellingAsync also does.
        recipeCalculationTask.TimeFinished = DateTime.UtcNow;
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    public async Task SetTaskStatusDeletedAsync(Guid taskOid, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(taskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.Status = ColibriTaskStatus.Deleted.Status;
        // Like the error setter, this keeps an existing finish time.
        recipeCalculationTask.TimeFinished ??= DateTime.UtcNow;
        // A missing result is tolerated here, unlike in the finished and estimate setters.
        if (recipeCalculationTask.RecipeCalculationTaskResult != null)
        {
            recipeCalculationTask.RecipeCalculationTaskResult.RecipeCalculationTimeEstimate = TimeSpan.Zero;
        }
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    public async Task SetTaskStatusCancellingAsync(Guid taskOid, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(taskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.Status = ColibriTaskStatus.Cancelling.Status;
        recipeCalculationTask.TimeFinished = DateTime.UtcNow;
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    public async Task SetTaskStatusCancelledAsync(Guid taskOid, CancellationToken cancellationToken)
    {
        var recipeCalculationTask = await LoadAsync(taskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        // TimeFinished is left as it was, for example the value set earlier by
        // SetTaskStatusCancellingAsync.
        recipeCalculationTask!.Status = ColibriTaskStatus.Cancelled.Status;
        if (recipeCalculationTask.RecipeCalculationTaskResult != null)
        {
            recipeCalculationTask.RecipeCalculationTaskResult.RecipeCalculationTimeEstimate = TimeSpan.Zero;
        }
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The token comes before the estimate in the parameter list. The task must already have a
    /// result, or the next step throws.
    /// </summary>
    public async Task SetTaskEstimateAsync(Guid taskOid, CancellationToken cancellationToken, TimeSpan estimate)
    {
        var recipeCalculationTask = await LoadAsync(taskOid, doNotIncludeColibriTaskEvents: true, cancellationToken).ConfigureAwait(false);
        recipeCalculationTask!.RecipeCalculationTaskResult!.RecipeCalculationTimeEstimate = estimate;
        await SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
    }

    public async Task<RecipeCalculationTask?> GetFirstCreatedTaskAsync(CancellationToken cancellationToken)
    {
        var filter = GetBaseColibriTaskFilterSet();
        filter.ExcludeColibriTaskEvents = true;
        filter.AddStatus(ColibriTaskStatus.Created);
        // Limits the query to one row. Which Created task comes back depends on the repository's
        // ordering, and null means none is waiting.
        filter.MaxResults = 1;
        var recipeCalculationTasks = await recipeCalculationTaskRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        return recipeCalculationTasks.FirstOrDefault();
    }

    public async Task<int> CountPendingTasksAsync(CancellationToken cancellationToken)
    {
        // Counts tasks of the subclass's type that are Created, Starting, Running, Cancelling or
        // CancellationRequested, and logs the count at debug level.
        var filter = GetBaseColibriTaskFilterSet();
        filter.ExcludeColibriTaskEvents = true;
        filter.AddStatus(ColibriTaskStatus.Created);
        filter.AddStatus(ColibriTaskStatus.Starting);
        filter.AddStatus(ColibriTaskStatus.Running);
        filter.AddStatus(ColibriTaskStatus.Cancelling);
        filter.AddStatus(ColibriTaskStatus.CancellationRequested);
        filter.AddStatus(ColibriTaskStatus.CancellationRequested);
        var result = await recipeCalculationTaskRepository.CountAsync(filter, cancellationToken).ConfigureAwait(false);
        log.DebugFormat("Detected {0} pending task(s).", result);
        return result;
    }

    private string GetCurrentColibriUser()
    {
        try
        {
            return colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        }
        catch (Exception ex)
        {
            // Any failure while reading the user id is rethrown as a general Exception, with the
            // original kept as the inner exception.
            throw new Exception("Could not get the UserId from AppState!", ex);
        }
    }

    private string GetCurrentIssuerId() 
    {
        return ConvertAppLifeTimeIdToString(GetAppLifetimeId());
    }
    
    private static string ConvertAppLifeTimeIdToString(Guid appLifetimeId)
    {
        // Uses the Guid's default hyphenated 36-character form, upper-cased, so any lowercase hex
        // digit a to f becomes A to F.
        return appLifetimeId.ToString().ToUpperInvariant();
    }

    private Guid GetAppLifetimeId()
    {
        return applicationLifetimeIdProvider.GetAppLifetimeId();
    }
    
    private ColibriTaskFilterSet GetNavigationFilterSet()
    {
        // Navigation loads use the subclass's base filter with events excluded and the
        // ForNavigation flag set.
        var filterSet = GetBaseColibriTaskFilterSet();
        filterSet.ExcludeColibriTaskEvents = true;
        filterSet.ForNavigation = true;
        return filterSet;
    }
}
