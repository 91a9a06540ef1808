using System.Collections.Concurrent;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;


namespace Selratia.Domain.RepositoryExtensions.Delete;

/// <summary>
/// Delete extensions and functions for <see cref="IAniloxRollerRepository"/>.
/// </summary>
public static class AniloxRollerRepositoryDeleteExtension
{
	#region Methods

	/// <summary>
	/// Deletes the specified <paramref name="aniloxRoller"/>.
	/// </summary>
	/// <param name="aniloxRollerRepository">The instance of <see cref="IAniloxRollerRepository"/> to use.</param>
	/// <param name="aniloxRoller">The <see cref="AniloxRoller"/> to delete.</param>
	/// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
	/// <param name="progress">Used to report back progress, warnings and errors as part of the function, for UI purpose mainly.</param>
	/// <returns>Returns <see langword="true"/> if the deletion was successful, <see langword="false"/> otherwise.</returns>
	/// <exception cref="ArgumentException">Thrown if one or more parameters are null or invalid.</exception>
	/// <exception cref="InvalidOperationException">Thrown if there is some issue with the operation.</exception>
	/// <exception cref="TimeoutException">Thrown if the asynchronous operation does not respond in time.</exception>
	/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
	public static async Task<bool> DeleteAsync(
		this IAniloxRollerRepository aniloxRollerRepository,
		IPropertyRepository? propertyRepository,
		AniloxRoller aniloxRoller,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation>? progress
	)
	{
		// Uses a one-element collection expression, so the single item goes through the list
		// overload, including custom-property cleanup and the concurrency catch.
		return await aniloxRollerRepository.DeleteAsync(propertyRepository, [aniloxRoller], cancellationToken, progress).ConfigureAwait(false);
	}

	/// <summary>
	/// Deletes multiple <see cref="AniloxRoller"/> items in the database.
	/// </summary>
	/// <param name="aniloxRollerRepository">The instance of <see cref="IAniloxRollerRepository"/> to use.</param>
	/// <param name="aniloxRollers">A list of <see cref="AniloxRoller"/> to delete.</param>
	/// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
	/// <param name="progress">Used to report back progress, warnings and errors as part of the function, for UI purpose mainly.</param>
	/// <returns>Returns <see langword="true"/> if the deletion was successful, <see langword="false"/> otherwise.</returns>
	/// <exception cref="ArgumentException">Thrown if one or more parameters are null or invalid.</exception>
	/// <exception cref="InvalidOperationException">Thrown if there is some issue with the operation.</exception>
	/// <exception cref="TimeoutException">Thrown if the asynchronous operation does not respond in time.</exception>
	/// <exception cref="OperationCanceledException">Thrown if the operation is canceled.</exception>
	public static async Task<bool> DeleteAsync(
		this IAniloxRollerRepository aniloxRollerRepository,
		IPropertyRepository? propertyRepository,
		IList<AniloxRoller> aniloxRollers,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation>? progress
	)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AniloxRollerRepositoryDeleteExtension));

		try
		{
			// The degree of parallelism comes from a provider resolved through the service
			// locator. Marking the rollers is therefore throttled the same way as other parallel
			// work.
			var maxDegreeOfParallelism = ServiceLocator.ObjectFactory.Create<IParallelOptionsProvider>();
			var parallelOptions = new ParallelOptions() { MaxDegreeOfParallelism = maxDegreeOfParallelism.GetMaxDegreeOfParallelism() };
			var readyForDeletion = new ConcurrentBag<AniloxRoller>();

			// Marking happens in parallel, so the saved order does not follow the input order. An
			// empty list still reaches SaveAsync, with an empty list.
			Parallel.ForEach(aniloxRollers, parallelOptions, aniloxRoller =>
			{
				aniloxRoller.SetTrackingStateToDeleted();
				readyForDeletion.Add(aniloxRoller);
			});

			// save the deleted aniloxRoller
			var readyForDeletionAsList = readyForDeletion.ToList();
			// Rollers must be marked deleted before this call, because the save acts on their
			// tracking state. The row count is only logged.
			int affectedRows = await aniloxRollerRepository.SaveAsync(readyForDeletionAsList, cancellationToken).ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} anilox roller(s) affected {1} row(s).", readyForDeletion.Count, affectedRows);

			// save the deleted custom properties
			bool success = await aniloxRollerRepository.DeleteCustomPropertiesAsync(propertyRepository, readyForDeletionAsList, cancellationToken, progress).ConfigureAwait(false);
			// A failed property cleanup is only logged at debug level, and the method still
			// reports success.
			if (!success)
				logger.DebugFormat("Could not delete custom properties of {0} AniloxRoller(s).", readyForDeletion.Count);

			// True here means the roller save did not raise a concurrency exception. It does not
			// mean that the custom properties were removed.
			return true;
		}
		catch (Exceptions.ColibriDbUpdateConcurrencyException ex)
		{
			// Only a concurrency conflict becomes false. Any other exception, including
			// cancellation, reaches the caller.
			logger.ErrorFormat("Error during deletion of {0} AniloxRoller: {1}", aniloxRollers.Count, ex);
			return false;
		}
	}

	#endregion
}
