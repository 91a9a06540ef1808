/*
 * Declares creation, persistence, loading and status changes for RecipeCalculationTask records. A
 * task is built from a ProductTemplate, saved with a boolean outcome, and loaded by Oid, for
 * navigation, or by one or several ColibriTaskStatus values. Status setters take only the task
 * Oid, plus a reason in the error case, so callers can move a task between states without holding
 * the entity. Pending tasks can be counted and the first created task fetched.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeCalculationTaskLoadSaveService
{
    RecipeCalculationTask CreateTaskFromProductTemplate(ProductTemplate productTemplate);
    Task<bool> SaveAsync(RecipeCalculationTask recipeCalculationTask, CancellationToken cancellationToken);
    Task<RecipeCalculationTask> LoadAsync(Guid oid, bool doNotIncludeColibriTaskEvents, CancellationToken cancellationToken);
    Task<IList<RecipeCalculationTask>> LoadAllTasksForNavigationAsync(CancellationToken cancellationToken);
    Task<IList<RecipeCalculationTask>> LoadAsync(ColibriTaskStatus colibriTaskStatus, CancellationToken cancellationToken);
    Task<IList<RecipeCalculationTask>> LoadAsync(IEnumerable<ColibriTaskStatus> colibriTaskStates, CancellationToken cancellationToken);
    Task DeleteTaskFromDbAsync(Guid recipeCalculationTaskOid, CancellationToken cancellationToken);
    Task SetTaskStatusCancellationRequestedAsync(Guid taskOid, CancellationToken cancellationToken);
    Task SetTaskStatusDeletedAsync(Guid taskOid, CancellationToken cancellationToken);
    Task SetTaskStatusFinishedAsync(Guid recipeCalculationTaskOid, CancellationToken cancellationToken);
    Task SetTaskStatusErrorAsync(Guid recipeCalculationTaskOid, string reason, CancellationToken cancellationToken);
    Task SetTaskStatusCancellingAsync(Guid taskOid, CancellationToken cancellationToken);
    Task SetTaskStatusCancelledAsync(Guid taskOid, CancellationToken cancellationToken);
    /// <summary>
    /// Unlike the other methods here, the cancellation token comes before the estimate argument.
    /// </summary>
    Task SetTaskEstimateAsync(Guid taskOid, CancellationToken cancellationToken, TimeSpan estimate);
    Task<RecipeCalculationTask> GetFirstCreatedTaskAsync(CancellationToken cancellationToken);
    Task<int> CountPendingTasksAsync(CancellationToken cancellationToken);
}
