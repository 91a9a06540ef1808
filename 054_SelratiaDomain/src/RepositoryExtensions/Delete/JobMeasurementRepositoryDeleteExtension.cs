/*
 * Deletes raw job measurement entities by setting each one to the Deleted tracking state, removing
 * their custom properties, and then saving the list through the repository. The single-item
 * overload wraps its argument in a one-element array and delegates to the list overload. Null or
 * empty input returns true without touching the repositories. A caught
 * ColibriDbUpdateConcurrencyException returns false. Any other outcome depends on SaveAsync
 * reporting a non-zero row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class JobMeasurementRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(
      this IJobMeasurementRepository jobMeasurementRepository,
      IList<JobMeasurement> jobMeasurements,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      // The options are built before the emptiness check, so the provider is queried even when
      // there is nothing to delete.
      ParallelOptions parallelOptions = new ParallelOptions
      {
        MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism()
      };
      int affectedRows = 0;
      
      logger.DebugFormat("Try to delete {0} raw measurement data(s).", jobMeasurements?.Count ?? 0);
      if (jobMeasurements.IsNullOrEmpty())
      {
        logger.DebugFormat("Totally {0} row(s) affected.", affectedRows);
        return true;
      }

      try
      {
        // Flagging happens in parallel and in memory only; the entities are written later by
        // SaveAsync.
        Parallel.ForEach(jobMeasurements, parallelOptions, jobMeasurement => jobMeasurement.SetTrackingStateToDeleted());

        // Custom properties are removed before the save here. If SaveAsync then throws a
        // concurrency exception, the method returns false although the properties are already
        // gone. A failed property removal only logs a warning.
        if (!await jobMeasurementRepository.DeleteCustomPropertiesAsync(propertyRepository, jobMeasurements.ToList(), cancellationToken, progress).ConfigureAwait(false))
          logger.Warn("Could not delete all custom properties of raw measurement data(s).");

        int num = await jobMeasurementRepository.SaveAsync(jobMeasurements.ToList(), cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} raw measurement data(s) affected {1} row(s).", jobMeasurements.Count, num);
        affectedRows += num;
      }
      catch (ColibriDbUpdateConcurrencyException ex)
      {
        logger.Error("Error during delete of raw measurement data(s)!", ex);
        return false;
      }

      // For example, a list of two with SaveAsync returning 0 yields false, while any positive
      // count yields true.
      return affectedRows != 0;
    }

    public static async Task<bool> DeleteAsync(
      this IJobMeasurementRepository jobMeasurementDataRepository,
      JobMeasurement jobMeasurements,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      return await jobMeasurementDataRepository.DeleteAsync(new JobMeasurement[1]
      {
        jobMeasurements
      }, logger, propertyRepository, parallelOptionsProvider, cancellationToken, progress).ConfigureAwait(false);
    }
  }
}
