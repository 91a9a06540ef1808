/*
 * Deletes a batch of recipes, then the samples their results point to, then the recipes' custom
 * properties. One CheckForDeletionAsync task per recipe runs concurrently. Each task marks an
 * allowed recipe as deleted and records its results' target, physical and predicted sample oids in
 * shared hash sets, guarded by static lock objects. The recipes are saved before any sample is
 * removed. The returned flag reflects only that recipe save, while sample and property failures
 * are only logged. TryDeleteStandardSampleAsync resolves its own repositories and deletes a
 * result's standard sample only when reference counts show no other users.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Services;
using System.Collections.Concurrent;
using System.Diagnostics;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class RecipeRepositoryDeleteExtension
{
	/// <summary>
	/// Returns false when a ColibriDbUpdateConcurrencyException is caught, and otherwise true
	/// unless the recipe save affected zero rows. Any other exception propagates to the caller. An
	/// empty list starts no tasks, saves nothing and returns true.
	/// </summary>
	public static async Task<bool> DeleteAsync(this IRecipeRepository recipeRepository, IList<Recipe> recipes, IColibriLogger logger, ISampleRepository sampleRepository, IStandardRepository standardRepository, IMasterStandardRepository masterStandardRepository, IParallelOptionsProvider parallelOptionsProvider, IResultRepository resultRepository, IBrandRepository brandRepository, IPropertyRepository propertyRepository, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 3));

		try
		{
			// Only the recipe save below can clear this flag; the sample and property deletions
			// never change it.
			var success = true;
			// The bag is filled from concurrent tasks. The plain hash sets rely on the locks in
			// CheckForDeletionAsync and also drop duplicate oids, so a sample shared by several
			// results is loaded and deleted once.
			var recipesThatCanBeDeleted = new ConcurrentBag<Recipe>();
			var targetSampleOids = new HashSet<Guid>();
			var physicalSampleOids = new HashSet<Guid>();
			var predictedSampleOids = new HashSet<Guid>();

			List<Task> tasks = new();
			foreach (var recipe in recipes)
			{
				// Each recipe's check starts as soon as it is added, so the tasks may overlap
				// while they write into the shared collections.
				tasks.Add(
					CheckForDeletionAsync(
						cancellationToken,
						progress,
						recipe, 
						targetSampleOids, 
						physicalSampleOids, 
						predictedSampleOids, 
						recipesThatCanBeDeleted));
			}
			
			// All checks must finish before the collected oids and recipes are read below. An
			// exception thrown by any task is rethrown here.
			await Task.WhenAll(tasks).ConfigureAwait(false);

			var recipesCanBeDeleted = recipesThatCanBeDeleted.ToList();
			if (recipesCanBeDeleted.Count > 0)
			{
				var affectedRows = await recipeRepository.SaveAsync(recipesCanBeDeleted, cancellationToken).ConfigureAwait(false);
				logger.DebugFormat("Delete of {0} Result(s) affected {1} row(s).", recipesThatCanBeDeleted.Count, affectedRows);
				// A save that affects no rows turns the result false. For example, two recipes
				// saved with 0 affected rows return false.
				success &= affectedRows != 0;
			}

			// Samples are handled in a fixed order after the recipe save: target samples through
			// the standard repository, then predicted samples, then physical samples.
			if (targetSampleOids.Count > 0)
			{
				var targetSamples = await standardRepository.GetByOidsAsync(targetSampleOids, cancellationToken: cancellationToken).ConfigureAwait(false);
				// A failed standard deletion is only logged as a warning and does not change the
				// returned flag.
				if (!await standardRepository.DeleteAsync(sampleRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, targetSamples, cancellationToken, progress).ConfigureAwait(false))
				{
					logger.WarnFormat("We could not delete {0} TargetSample(s).", targetSamples.Count);
				}
			}

			if (predictedSampleOids.Count > 0)
			{
				var predictedSamples = await sampleRepository.GetByOidsAsync(predictedSampleOids, cancellationToken: cancellationToken).ConfigureAwait(false);
				if (!await sampleRepository.DeleteAsync(predictedSamples, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
				{
					logger.WarnFormat("We could not delete {0} PredictedSample(s).", predictedSamples.Count);
				}
			}

			if (physicalSampleOids.Count > 0)
			{
				var physicalSamples = await sampleRepository.GetByOidsAsync(physicalSampleOids, cancellationToken: cancellationToken).ConfigureAwait(false);
				
				// A failed physical-sample deletion is logged at debug level and tolerated.
				if (!await sampleRepository.DeleteAsync(physicalSamples, logger, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false))
				{
					logger.Debug("We could not delete PhysicalSample(s), but this is Ok.");
				}
			}

			// Custom properties are removed last, and only for recipes that passed the delete
			// check.
			if (recipesCanBeDeleted.Count > 0)
			{
				if (!await recipeRepository.DeleteCustomPropertiesAsync(propertyRepository, recipesCanBeDeleted, cancellationToken, progress).ConfigureAwait(false))
				{
					logger.Warn("Could not delete all custom properties of Result '{0}' ({1}).");
				}
			}

			return success;
		}
		catch (ColibriDbUpdateConcurrencyException exception)
		{
			logger.Warn(exception);
			return false;
		}
	}

	/// <summary>
	/// These static locks are shared by every call in the process, with one lock per oid set.
	/// </summary>
	private static readonly object TargetSampleOidsLock = new object();
	private static readonly object PhysicalSampleOidsLock = new object();
	private static readonly object PredictedSampleOidsLock = new object();

	/// <summary>
	/// If the recipe may be deleted, marks it deleted, clears each result's folder, adds the
	/// result's sample oids to the matching sets and finally puts the recipe into the bag. A
	/// rejected recipe contributes no oids at all.
	/// </summary>
	private static async Task CheckForDeletionAsync(
		CancellationToken cancellationToken, 
		IProgress<ProgressInformation> progress,
		Recipe recipe,
		HashSet<Guid> targetSampleOids,
		HashSet<Guid> physicalSampleOids,
		HashSet<Guid> predictedSampleOids,
		ConcurrentBag<Recipe> recipesThatCanBeDeleted)
	{
		var logger = ObjectFactory.CreateLogger(typeof(RecipeRepositoryDeleteExtension));
		if (!await recipe.IsDeleteAllowedAsync(cancellationToken, progress).ConfigureAwait(false))
		{
			logger.WarnFormat("We may not delete the Result '{0}' ({1}).", recipe.Name, recipe.Oid);
			return;
		}

		// The recipe is marked deleted before its results are walked, so the later SaveAsync
		// treats it as a deletion.
		recipe.SetTrackingStateToDeleted();
		foreach (var result in recipe.Results)
		{
			result.Folder = null;

			if (result.TargetSampleOid.HasValue)
			{
				lock (TargetSampleOidsLock)
				{
					targetSampleOids.Add(result.TargetSampleOid.Value);
				}
			}

			if (result.PhysicalSampleOid.HasValue)
			{
				lock (PhysicalSampleOidsLock)
				{
					physicalSampleOids.Add(result.PhysicalSampleOid.Value);
				}
			}

			if (result.PredictedSampleOid.HasValue)
			{
				lock (PredictedSampleOidsLock)
				{
					predictedSampleOids.Add(result.PredictedSampleOid.Value);
				}
			}
		}

		// The recipe is added only after all of its oids have been recorded.
		recipesThatCanBeDeleted.Add(recipe);
	}

	public static async Task<bool> DeleteAsync(this IRecipeRepository recipeRepository, Recipe recipe, IColibriLogger logger, ISampleRepository sampleRepository, IStandardRepository standardRepository, IMasterStandardRepository masterStandardRepository, IParallelOptionsProvider parallelOptionsProvider, IResultRepository resultRepository, IBrandRepository brandRepository, IPropertyRepository propertyRepository, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		// Wraps the single recipe into a one-element list and reuses the batch path, including its
		// return rules.
		return await DeleteAsync(recipeRepository, new List<Recipe>(1) { recipe }, logger, sampleRepository, standardRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, cancellationToken, progress).ConfigureAwait(false);
	}

	/// <summary>
	/// Returns true when the result has no standard sample, or when every reference check passes
	/// and the delete was attempted, even if that delete failed. Returns false when any reference
	/// remains or a concurrency exception occurs.
	/// </summary>
	private static async Task<bool> TryDeleteStandardSampleAsync(Result result, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		var logger = ObjectFactory.CreateLogger(typeof(RecipeRepositoryDeleteExtension));
		var resultRepository = ObjectFactory.Create<IResultRepository>();
		var sampleRepository = ObjectFactory.Create<ISampleRepository>();
		var standardRepository = ObjectFactory.Create<IStandardRepository>();
		var substrateRepository = ObjectFactory.Create<ISubstrateRepository>();
		var masterStandardRepository = ObjectFactory.Create<IMasterStandardRepository>();
		var parallelOptionsProvider = ObjectFactory.Create<IParallelOptionsProvider>();
		var brandRepository = ObjectFactory.Create<IBrandRepository>();
		var propertyRepository = ObjectFactory.Create<IPropertyRepository>();

		try
		{
			if (result.StandardSample == null)
			{
				return true;
			}

			var standardSampleFilterSet = new SampleFilterSet();
			standardSampleFilterSet.AddPrimaryKeys(result.StandardSample.Oid);
			// The sample is reloaded by primary key so that its folder and breakdown collections
			// reflect the stored state. First throws if no sample is found.
			var samples = await sampleRepository.GetByFilterAsync(standardSampleFilterSet, cancellationToken).ConfigureAwait(false);

			var reloadedStandardSample = samples.First();
			var folderSampleReferenceCount = reloadedStandardSample.FolderSamples.Count;
			if (folderSampleReferenceCount > 0)
			{
				logger.DebugFormat("StandardSample {0} is still used in {1} Folder(s). We are not allowed to delete it.", result.StandardSample.Oid, folderSampleReferenceCount);
				return false;
			}

			var resultFilterSet = new ResultFilterSet();
			resultFilterSet.AddStandardSamplePks(result.StandardSample.Oid);
			var resultReferenceCount = await resultRepository.CountAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
			// The limit is 1 because the current result itself references the sample. A count of 1
			// means only this result uses it, and 2 or more blocks the delete.
			if (resultReferenceCount > 1)
			{
				logger.DebugFormat("StandardSample {0} is still used in {1} Result(s) (this means: more than 1). We are not allowed to delete it.", result.StandardSample.Oid, resultReferenceCount);
				return false;
			}

			var substrateReferenceCount = await substrateRepository.CountAsync(new FilterSet(result.StandardSample.Oid), cancellationToken).ConfigureAwait(false);
			if (substrateReferenceCount != 0)
			{
				logger.DebugFormat("StandardSample {0} is used {1} time(s) as substrate. Very strange. We are not allowed to delete it.", result.StandardSample.Oid, substrateReferenceCount);
				return false;
			}

			var breakdownReferenceCount = reloadedStandardSample.Breakdowns.Count;
			if (breakdownReferenceCount > 0)
			{
				logger.DebugFormat("StandardSample {0} is still used {1} time(s) as full-tone. We are not allowed to delete it.", result.StandardSample.Oid, breakdownReferenceCount);
				return false;
			}

			var masterStandardReferenceCount = await masterStandardRepository.CountAsync(new SampleFilterSet(new Guid[] { result.StandardSample.Oid }), cancellationToken).ConfigureAwait(false);
			if (masterStandardReferenceCount > 0)
			{
				logger.DebugFormat("StandardSample {0} is still used {1} time(s) as master-standard. We are not allowed to delete it.", result.StandardSample.Oid, masterStandardReferenceCount);
				return false;
			}

			var success = await standardRepository.DeleteAsync(sampleRepository, masterStandardRepository, parallelOptionsProvider, resultRepository, brandRepository, propertyRepository, result.StandardSample, cancellationToken, progress).ConfigureAwait(false);
			if (!success)
			{
				logger.Debug("We could not delete StandardSample, that is not ok.");
			}

			// Returns true even when the delete reported failure, which is only logged.
			return true;
		}
		catch (ColibriDbUpdateConcurrencyException exception)
		{
			logger.Warn(exception);
			return false;
		}
	}

	public static async Task<bool> IsDeleteAllowedAsync(this Recipe recipe, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		// Always yields true. If the token is already cancelled before the work starts, the task
		// is cancelled and the await throws OperationCanceledException.
		return await Task.Run(() => 
		{
			return true;
		}, cancellationToken).ConfigureAwait(false);
	}
}
