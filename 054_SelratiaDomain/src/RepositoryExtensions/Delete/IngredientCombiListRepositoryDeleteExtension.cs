/*
 * Marks ingredient combi lists as deleted, persists the deletion, and then removes their custom
 * properties. The single-item overload only wraps its argument in an array and calls the list
 * overload. The list overload gets its factory from ServiceLocator.ObjectFactory, sets each item's
 * tracking state in parallel, and gathers the items in a ConcurrentBag. It then saves that list
 * through the repository and calls DeleteCustomPropertiesAsync. A concurrency exception from the
 * save, or from anything later, gives false. A custom-property failure is only logged, so the
 * method still returns true.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class IngredientCombiListRepositoryDeleteExtension
{
	public static async Task<bool> DeleteAsync(this IIngredientCombiListRepository ingredientCombiListRepository,
		IngredientCombiList ingredientCombiList, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		return await ingredientCombiListRepository.DeleteAsync(new[] { ingredientCombiList }, cancellationToken, progress)
			.ConfigureAwait(false);
	}

	public static async Task<bool> DeleteAsync(this IIngredientCombiListRepository ingredientCombiListRepository,
		IList<IngredientCombiList> ingredientCombiLists, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		IObjectFactory objectFactory = ServiceLocator.ObjectFactory;
		var parallelOptions = new ParallelOptions
		{
			MaxDegreeOfParallelism = objectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism(),
		};
		var propertyRepository = objectFactory.Create<IPropertyRepository>();
		IColibriLogger logger = objectFactory.CreateLogger(typeof(IngredientCombiListRepositoryDeleteExtension));
		int affectedRows;
		try
		{
			var readyForDeletion = new ConcurrentBag<IngredientCombiList>();
			// Items are marked in parallel and collected in a thread-safe ConcurrentBag, so the
			// saved list need not keep the input order.
			Parallel.ForEach(ingredientCombiLists, parallelOptions, ingredientCombiList =>
			{
				ingredientCombiList.SetTrackingStateToDeleted();
				readyForDeletion.Add(ingredientCombiList);
			});
			var readyToBeDeleted = readyForDeletion.ToList();
			affectedRows = await ingredientCombiListRepository.SaveAsync(readyToBeDeleted, cancellationToken)
				.ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} ingredientCombiList(s) affected {1} row(s).", readyForDeletion.Count,
				affectedRows);

			// The same list that was saved is used here, so properties are removed only for lists
			// whose delete was already saved.
			if (!await ingredientCombiListRepository
				    .DeleteCustomPropertiesAsync(propertyRepository, readyToBeDeleted, cancellationToken, progress)
				    .ConfigureAwait(false))
			{
				logger.DebugFormat("Could not delete custom propertie(s) of {0} IngredientCombiList(s).",
					readyForDeletion.Count);
			}

			// True is returned whatever affectedRows is, so a save that affects zero rows still
			// counts as success.
			return true;
		}
		catch (ColibriDbUpdateConcurrencyException ex)
		{
			logger.ErrorFormat("Error during deletion of {0} product templates: {1}", ingredientCombiLists.Count, ex);
			return false;
		}
	}
}
