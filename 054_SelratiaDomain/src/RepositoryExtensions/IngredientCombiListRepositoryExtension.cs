/*
 * Loads ingredient combination lists from the repository and saves or deletes them. Both loaders
 * build an IngredientCombiListFilterSet, restrict it to the exclude list type and run it through
 * GetByFilterAsync. Every save path ends in the ManualTrackingCollection overload. That overload
 * puts entities marked as deleted back into the graph, cascading the deletion down to child items,
 * and calls SaveAsync once for the whole graph. It then clears the deleted-entity tracking at each
 * level and removes deleted lists from the collection. DeleteAsync first loads the list by its id,
 * then hands it to a separate delete extension.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions;

public static class IngredientCombiListRepositoryExtension
{
	public static async Task<IList<IngredientCombiList>> LoadIngredientCombiListsFullAsync
	(
		this IIngredientCombiListRepository ingredientCombiListRepository,
		IEnumerable<Guid> oids,
		CancellationToken cancellationToken
	)
	{
		// Prepare filter
		var searchParameter = new IngredientCombiListFilterSet(oids);
		// An empty or missing key set returns a new empty list without querying the repository.
		if (searchParameter.PrimaryKeys == null || searchParameter.PrimaryKeys.Count == 0) return new List<IngredientCombiList>();
		// Results are also limited to exclude lists, the same list type the colorant-set loader
		// uses.
		searchParameter.AddListTypes(IngredientCombiListType.ExcludeList.ListType);

		return await ingredientCombiListRepository.GetByFilterAsync(searchParameter, cancellationToken).ConfigureAwait(false);
	}

	public static async Task<IList<IngredientCombiList>> LoadIngredientCombiExcludeListsOfColorantSetAsync
	(
		this IIngredientCombiListRepository ingredientCombiListRepository,
		Guid colorantSetOid,
		CancellationToken cancellationToken
	)
	{
		// Guid.Empty short-circuits to an empty collection, so no unfiltered colorant-set query is
		// issued.
		if (colorantSetOid == Guid.Empty) return [];

		// Prepare filter
		var searchParameter = new IngredientCombiListFilterSet();
		searchParameter.AddColorantSetOids(colorantSetOid);
		searchParameter.AddListTypes(IngredientCombiListType.ExcludeList.ListType);

		return await ingredientCombiListRepository.GetByFilterAsync(searchParameter, cancellationToken).ConfigureAwait(false);
	}

	public static async Task<bool> TrySaveAsync
	(
		this IIngredientCombiListRepository ingredientCombiListRepository,
		IngredientCombiList ingredientCombiList,
		IColibriLogger logger,
		CancellationToken cancellationToken
	)
	{
		// Wraps the single list in a one-element array and goes through the IList overload.
		return await TrySaveAsync
		(
			ingredientCombiListRepository: ingredientCombiListRepository,
			ingredientCombiLists: new[] { ingredientCombiList },
			logger: logger,
			cancellationToken: cancellationToken
		)
			.ConfigureAwait(false);
	}

	public static async Task<bool> TrySaveAsync
	(
		this IIngredientCombiListRepository ingredientCombiListRepository,
		IList<IngredientCombiList> ingredientCombiLists,
		IColibriLogger logger,
		CancellationToken cancellationToken
	)
	{
		// The lists are copied into a new tracking collection, so the RemoveAt calls in the
		// cleanup step change this copy and not the caller's list.
		var manualIngredientCombiListCollection = new Abstractions.Tracking.ManualTrackingCollection<IngredientCombiList>();
		manualIngredientCombiListCollection.AddRange(ingredientCombiLists);

		return await TrySaveAsync
		(
			ingredientCombiListRepository: ingredientCombiListRepository,
			ingredientCombiLists: manualIngredientCombiListCollection,
			logger: logger,
			cancellationToken: cancellationToken
		)
			.ConfigureAwait(false);
	}

	public static async Task<bool> TrySaveAsync
	(
		this IIngredientCombiListRepository ingredientCombiListRepository,
		Abstractions.Tracking.ManualTrackingCollection<IngredientCombiList> ingredientCombiLists,
		IColibriLogger logger,
		CancellationToken cancellationToken
	)
	{
		try
		{
			// This snapshot is kept so that the cleanup loop can tell by Oid which lists were
			// deleted.
			var deletedIngredientCombiLists = ingredientCombiLists.GetDeletedEntities();
			foreach (var item in deletedIngredientCombiLists)
			{
				// A deleted list takes its color group combis and ingredient combis with it.
				item.ColorGroupCombis.DeleteAllItems();
				item.IngredientCombis.DeleteAllItems();
			}
			// Deleted lists are added back so they are part of the collection passed to SaveAsync.
			ingredientCombiLists.AddRange(deletedIngredientCombiLists);

			// This runs after the list-level cascade, so combis just marked by DeleteAllItems are
			// picked up here too, and their collection items are marked as well.
			foreach (var datasetType in ingredientCombiLists)
			{
				var deletedColorGroupCombis = datasetType.ColorGroupCombis.GetDeletedEntities();
				foreach (var selratiaCollection in deletedColorGroupCombis)
				{
					selratiaCollection.ColibriCollectionItems.DeleteAllItems();
				}
				datasetType.ColorGroupCombis.AddRange(deletedColorGroupCombis);

				var deletedIngredientCombis = datasetType.IngredientCombis.GetDeletedEntities();
				foreach (var selratiaCollection in deletedIngredientCombis)
				{
					selratiaCollection.ColibriCollectionItems.DeleteAllItems();
				}
				datasetType.IngredientCombis.AddRange(deletedIngredientCombis);
			}

			// This third pass runs last, so collection items marked by either cascade above are
			// gathered and added back into their owners.
			foreach (var ingredientCombiList in ingredientCombiLists)
			{
				foreach (var colorGroupCombi in ingredientCombiList.ColorGroupCombis)
				{
					var deletedSelratiaCollectionItems = colorGroupCombi.ColibriCollectionItems.GetDeletedEntities();
					colorGroupCombi.ColibriCollectionItems.AddRange(deletedSelratiaCollectionItems);
				}

				foreach (var ingredientCombi in ingredientCombiList.IngredientCombis)
				{
					var deletedSelratiaCollectionItems = ingredientCombi.ColibriCollectionItems.GetDeletedEntities();
					ingredientCombi.ColibriCollectionItems.AddRange(deletedSelratiaCollectionItems);
				}
			}

			// One SaveAsync call receives the whole graph, live and deleted entities alike.
			await ingredientCombiListRepository.SaveAsync(ingredientCombiLists, cancellationToken).ConfigureAwait(false);

			// Perform cleanup for entities
			for (var i = ingredientCombiLists.Count - 1; i >= 0; i--)
			{
				// The loop walks backwards so that RemoveAt never shifts entries it has not yet
				// visited.
				var ingredientCombiList = ingredientCombiLists[i];
				foreach (var colorGroupCombi in ingredientCombiList.ColorGroupCombis)
				{
					colorGroupCombi.ColibriCollectionItems.ClearDeletedEntities();
				}
				ingredientCombiList.ColorGroupCombis.ClearDeletedEntities();
				foreach (var ingredientCombi in ingredientCombiList.IngredientCombis)
				{
					ingredientCombi.ColibriCollectionItems.ClearDeletedEntities();
				}
				ingredientCombiList.IngredientCombis.ClearDeletedEntities();

				// Lists that were in the deleted snapshot are dropped from the collection once
				// they are saved.
				if (deletedIngredientCombiLists.FirstOrDefault(icl => icl.Oid == ingredientCombiList.Oid) != null)
				{
					ingredientCombiLists.RemoveAt(i);
				}
			}
			ingredientCombiLists.ClearDeletedEntities();

			return true;
		}
		catch (OperationCanceledException)
		{
			// Cancellation is passed on to the caller unlogged and is not turned into false.
			throw;
		}
		catch (Exception ex)
		{
			// Any other failure is logged and reported as false. Because the cleanup is skipped,
			// the re-added deleted entities stay in the collection.
			logger.Error("Could not save.", ex);
			return false;
		}
	}

    public static async Task<bool> DeleteAsync
    (
        this IIngredientCombiListRepository ingredientCombiListRepository,
        Guid ingredientCombiListOid,
        CancellationToken cancellationToken
    ) 
    {
		// Note: Beware of memory leaks here. Proper disposal of the complete IngredientCombiList entity must be retrieved via GetSingleAsync before calling DeleteAsync!

        IngredientCombiList ingredientCombiList = await ingredientCombiListRepository.GetSingleAsync
		(
			id: ingredientCombiListOid,
			cancellationToken: cancellationToken
		)
		.ConfigureAwait(false);

        // A new Progress without a handler is passed, so the delete's progress reports go nowhere.
        return await RepositoryExtensions.Delete.IngredientCombiListRepositoryDeleteExtension.DeleteAsync
		(
			ingredientCombiListRepository: ingredientCombiListRepository,
			ingredientCombiList: ingredientCombiList,
			cancellationToken: cancellationToken,
			new Progress<ProgressInformation>()
		)
        .ConfigureAwait(false);
    }
}
