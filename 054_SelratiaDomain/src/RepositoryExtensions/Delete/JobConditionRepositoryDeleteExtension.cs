/*
 * Marks job conditions as deleted, saves them, and then removes their custom properties. The
 * single-item overload wraps its argument in an array and calls the list overload. The list
 * overload resolves its services through ServiceLocator.ObjectFactory, marks every condition in
 * parallel, and collects them in a ConcurrentBag. It then saves the resulting list and calls
 * DeleteCustomPropertiesAsync on that list. A concurrency exception gives false. A custom-property
 * failure is only logged at debug level, and the result stays true.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class JobConditionRepositoryDeleteExtension
{
	public static async Task<bool> DeleteAsync(this IJobConditionRepository jobConditionRepository,
		JobCondition jobCondition, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		return await jobConditionRepository.DeleteAsync(new[] { jobCondition }, cancellationToken, progress)
			.ConfigureAwait(false);
	}

	public static async Task<bool> DeleteAsync(this IJobConditionRepository jobConditionRepository,
		IList<JobCondition> jobConditions,
		CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		IObjectFactory objectFactory = ServiceLocator.ObjectFactory;
		var parallelOptions = new ParallelOptions
		{
			MaxDegreeOfParallelism = objectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism(),
		};
		IColibriLogger logger = objectFactory.CreateLogger(typeof(JobConditionRepositoryDeleteExtension));
		var propertyRepository = objectFactory.Create<IPropertyRepository>();
		int affectedRows;
		try
		{
			var readyForDeletion = new ConcurrentBag<JobCondition>();
			// The ConcurrentBag makes the parallel adds thread-safe, but the list it yields may be
			// in a different order from jobConditions.
			Parallel.ForEach(jobConditions, parallelOptions, jobCondition =>
			{
				jobCondition.SetTrackingStateToDeleted();
				readyForDeletion.Add(jobCondition);
			});
			var readyToBeDeleted = readyForDeletion.ToList();
			affectedRows = await jobConditionRepository.SaveAsync(readyToBeDeleted, cancellationToken)
				.ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} jobCondition(s) affected {1} row(s).", readyForDeletion.Count,
				affectedRows);

			// Deleting properties comes after the save, so it never runs for conditions whose save
			// threw.
			if (!await jobConditionRepository
				    .DeleteCustomPropertiesAsync(propertyRepository, readyToBeDeleted, cancellationToken, progress)
				    .ConfigureAwait(false))
			{
				logger.DebugFormat("Could not delete custom properties of {0} JobCondition(s).", readyForDeletion.Count);
			}

			// The affected row count is only logged; any save that does not throw is reported as
			// success.
			return true;
		}
		catch (ColibriDbUpdateConcurrencyException ex)
		{
			logger.ErrorFormat("Error during deletion of {0} jobCondition: {1}", jobConditions.Count, ex);
			return false;
		}
	}
}
