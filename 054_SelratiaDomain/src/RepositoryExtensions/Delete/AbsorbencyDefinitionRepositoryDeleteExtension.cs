using System.Collections.Concurrent;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;


namespace Selratia.Domain.RepositoryExtensions.Delete;

/// <summary>
/// Delete extensions and functions for <see cref="IAbsorbencyDefinitionRepository"/>.
/// </summary>
public static class AbsorbencyDefinitionRepositoryDeleteExtension
{

	/// <summary>
	/// Delete <paramref name="absorbencyDefinition"/>.
	/// </summary>
	/// <param name="absorbencyDefinitionRepository">The instance of <see cref="IAbsorbencyDefinitionRepository"/> to use.</param>
	/// <param name="absorbencyDefinition">The <see cref="AbsorbencyDefinition"/> to delete.</param>
	/// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
	/// <param name="progress">Used to report back progress, warnings and errors as part of the function, for UI purpose mainly.</param>
	/// <returns>Returns <see langword="true"/> if the deletion was successful, <see langword="false"/> otherwise.</returns>
	/// <exception cref="ArgumentException">Thrown if one or more parameters are null or invalid.</exception>
	/// <exception cref="InvalidOperationException">Thrown if there is some issue with the operation.</exception>
	/// <exception cref="TimeoutException">Thrown if the asynchronous operation does not respond in time.</exception>
	/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
	public static async Task<bool> DeleteAsync(
		this IAbsorbencyDefinitionRepository absorbencyDefinitionRepository,
		IPropertyRepository? propertyRepository,
		AbsorbencyDefinition absorbencyDefinition,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation>? progress
	)
	{
		// Wraps the single item in a one-element array so that the list overload does all the
		// work, including custom-property cleanup and concurrency handling.
		return await absorbencyDefinitionRepository.DeleteAsync(propertyRepository, new[] { absorbencyDefinition }, cancellationToken, progress).ConfigureAwait(false);
	}

	/// <summary>
	/// Deletes multiple <see cref="AbsorbencyDefinition"/> items in the database.
	/// </summary>
	/// <param name="absorbencyDefinitionRepository">The instance of <see cref="IAbsorbencyDefinitionRepository"/> to use.</param>
	/// <param name="absorbencyDefinitions">The <see cref="AbsorbencyDefinition"/> items to delete.</param>
	/// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
	/// <param name="progress">Used to report back progress, warnings and errors as part of the function, for UI purpose mainly.</param>
	/// <returns>Returns <see langword="true"/> if the deletion was successful, <see langword="false"/> otherwise.</returns>
	/// <exception cref="ArgumentException">Thrown if one or more parameters are null or invalid.</exception>
	/// <exception cref="InvalidOperationException">Thrown if there is some issue with the operation.</exception>
	/// <exception cref="TimeoutException">Thrown if the asynchronous operation does not respond in time.</exception>
	/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
	public static async Task<bool> DeleteAsync(
		this IAbsorbencyDefinitionRepository absorbencyDefinitionRepository,
		IPropertyRepository? propertyRepository,
		IList<AbsorbencyDefinition> absorbencyDefinitions,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation>? progress
	)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbsorbencyDefinitionRepositoryDeleteExtension));

		try
		{
			// The degree of parallelism comes from a provider resolved through the service
			// locator. Marking entities is therefore throttled the same way as other parallel
			// work.
			var maxDegreeOfParallelism = serviceLocator.Create<IParallelOptionsProvider>();
			var parallelOptions = new ParallelOptions() { MaxDegreeOfParallelism = maxDegreeOfParallelism.GetMaxDegreeOfParallelism() };
			var readyForDeletion = new ConcurrentBag<AbsorbencyDefinition>();

			// Marking happens in parallel, so the order of items in the bag, and in the saved
			// list, is not the order of the input list. An empty input list still reaches
			// SaveAsync, with an empty list.
			Parallel.ForEach(absorbencyDefinitions, parallelOptions, absorbencyDefinition =>
			{
				absorbencyDefinition.SetTrackingStateToDeleted();
				readyForDeletion.Add(absorbencyDefinition);
			});

			// The bag is copied once, so the same list instance goes to both SaveAsync and the
			// custom-property cleanup.
			var readyForDeletionAsList = readyForDeletion.ToList();
			// Entities must be marked deleted before the save, because SaveAsync acts on their
			// tracking state. The returned row count is only logged and never compared with the
			// item count.
			int affectedRows = await absorbencyDefinitionRepository.SaveAsync(readyForDeletionAsList, cancellationToken).ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} absorbencyDefinition(s) affected {1} row(s).", readyForDeletion.Count, affectedRows);

			// Custom properties are removed only after the main rows are saved. If the save
			// throws, the properties are left untouched.
			bool success = await absorbencyDefinitionRepository.DeleteCustomPropertiesAsync(propertyRepository, readyForDeletionAsList, cancellationToken, progress).ConfigureAwait(false);
			// A failed property cleanup is only logged at debug level. It does not change the
			// result.
			if (!success)
				logger.DebugFormat("Could not delete custom property(ies) of {0} AbsorbencyDefinition(s).", readyForDeletion.Count);

			// True here means the entity save did not raise a concurrency exception. It does not
			// mean that the custom properties were removed.
			return true;
		}
		catch (Exceptions.ColibriDbUpdateConcurrencyException ex)
		{
			// Only a concurrency conflict is turned into false. Any other exception, including
			// cancellation, propagates to the caller.
			logger.ErrorFormat("Error during deletion of {0} AbsorbencyDefinitions: {1}", absorbencyDefinitions.Count, ex);
			return false;
		}
	}
}
