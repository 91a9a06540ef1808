/*
 * Loads and counts the task events of one task. Every public method builds a fresh
 * ColibriTaskEventFilterSet keyed on the task oid through GetFilterSetForGivenSelratiaTask, and
 * some narrow it by event status or result limit before passing it to the repository. Loaded
 * events go through the task event service's SetLocalDateTimes before they are returned, whether
 * loaded synchronously or asynchronously. Counts return the repository number without that step.
 * Only LoadAllRecipeCalcCompletedAsync asks for a filter that is not for navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions;

public static class RecipeCalcCompletedRepositoryExtension
{
    /// <summary>
    /// Synchronous counterpart of the navigation loader below; both use the default navigation
    /// filter and the same local date time step.
    /// </summary>
    public static IList<RecipeCalcCompleted> LoadAllRecipeCalcCompletedForNavigation(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid);
        return LoadByFilter(recipeCalcCompletedRepository, selratiaTaskFilterSet, cancellationToken);
    }

    public static async Task<IList<RecipeCalcCompleted>> LoadAllRecipeCalcCompletedForNavigationAsync(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid);
        return await LoadByFilterAsync(recipeCalcCompletedRepository, selratiaTaskFilterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// This is the only loader that builds its filter with forNavigation set to false.
    /// </summary>
    public static async Task<IList<RecipeCalcCompleted>> LoadAllRecipeCalcCompletedAsync(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid, forNavigation: false);
        return await LoadByFilterAsync(recipeCalcCompletedRepository, selratiaTaskFilterSet, cancellationToken).ConfigureAwait(false);
    }

    public static async Task<IList<RecipeCalcCompleted>> LoadAllRecipeCalcCompletedForNavigationAsync(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, RecipeCalcStatus recipeCalcStatus, int? maxResults, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid);
        // maxResults is assigned exactly as given, null included, before the status is added to
        // the same filter.
        selratiaTaskFilterSet.MaxResults = maxResults;
        selratiaTaskFilterSet.AddEventStatus(recipeCalcStatus);
        return await LoadByFilterAsync(recipeCalcCompletedRepository, selratiaTaskFilterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Counts every event of the task under the navigation filter, with no status restriction, and
    /// calls the repository synchronously.
    /// </summary>
    public static int CountTotalEvents(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid);
        return recipeCalcCompletedRepository.Count(selratiaTaskFilterSet, cancellationToken);
    }

    public static async Task<int> CountEventsByStatusAsync(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, Guid selratiaTaskOid, RecipeCalcStatus recipeCalcStatus, CancellationToken cancellationToken)
    {
        var selratiaTaskFilterSet = GetFilterSetForGivenSelratiaTask(selratiaTaskOid);
        selratiaTaskFilterSet.AddEventStatus(recipeCalcStatus);
        // The count uses the same task and status filter as the status-based loader, but without a
        // result limit.
        int cnt = await recipeCalcCompletedRepository.CountAsync(selratiaTaskFilterSet, cancellationToken).ConfigureAwait(false);
        return cnt;
    }

    /// <summary>
    /// A new filter set is built on every call, so statuses or limits added by one method never
    /// carry over to another call.
    /// </summary>
    private static ColibriTaskEventFilterSet GetFilterSetForGivenSelratiaTask(Guid selratiaTaskOid, bool forNavigation = true)
    {
        var selratiaTaskFilterSet = new ColibriTaskEventFilterSet { ForNavigation = forNavigation };
        selratiaTaskFilterSet.AddColibriTaskKeys(selratiaTaskOid);
        return selratiaTaskFilterSet;
    }

    private static IList<RecipeCalcCompleted> LoadByFilter(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, ColibriTaskEventFilterSet selratiaTaskFilterSet, CancellationToken cancellationToken)
    {
        // The list from the repository is passed to SetLocalDateTimes and then returned as the
        // same instance.
        var taskEvents = recipeCalcCompletedRepository.GetByFilter(selratiaTaskFilterSet, cancellationToken);
        SetLocalDateTimes(taskEvents);
        return taskEvents;
    }

    private static async Task<IList<RecipeCalcCompleted>> LoadByFilterAsync(this IRecipeCalcCompletedRepository recipeCalcCompletedRepository, ColibriTaskEventFilterSet selratiaTaskFilterSet, CancellationToken cancellationToken)
    {
        var taskEvents = await recipeCalcCompletedRepository.GetByFilterAsync(selratiaTaskFilterSet, cancellationToken).ConfigureAwait(false);
        SetLocalDateTimes(taskEvents);
        return taskEvents;
    }

    private static void SetLocalDateTimes(IEnumerable<RecipeCalcCompleted> taskEvents)
    {
        // The event service is resolved through ObjectFactory on each call rather than held by the
        // class.
        ObjectFactory.Create<IColibriTaskEventService>().SetLocalDateTimes(taskEvents);
    }
}
