/*
 * Marks job measurement meta data entities as deleted, saves them through the repository, and then
 * removes their custom properties through the property repository. The list overload does all the
 * work. The single-item overload wraps its argument in a one-element array and calls the list
 * overload. The result is true for null or empty input and false when a
 * ColibriDbUpdateConcurrencyException is caught. Otherwise it is true only if SaveAsync reported
 * at least one affected row.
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
  public static class JobMeasurementMetaDataDeleteExtension
  {
    /// <summary>
    /// Entities are changed only through their tracking state, so SaveAsync is what turns the
    /// Deleted flag into row deletes. A failure to remove custom properties only logs a warning and
    /// does not change the returned value.
    /// </summary>
    public static async Task<bool> DeleteAsync(
      this IJobMeasurementMetaDataRepository jobMeasurementMetaDataRepository,
      IList<JobMeasurementMetaData> jobMeasurementMetaDatas,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      int affectedRows = 0;

      // The null-conditional count lets this log line run before the emptiness check, and a null
      // list is logged as 0.
      logger.DebugFormat("Try to delete {0} qc industry information(s).", jobMeasurementMetaDatas?.Count ?? 0);

      if (jobMeasurementMetaDatas.IsNullOrEmpty())
      {
        logger.DebugFormat("Totally {0} row(s) affected.", affectedRows);
        return true;
      }

      try
      {
        ParallelOptions parallelOptions = new ParallelOptions
        {
          MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism()
        };

        // This only flags each entity, with concurrency capped by the provider; nothing reaches
        // the database until SaveAsync.
        Parallel.ForEach(jobMeasurementMetaDatas, parallelOptions, jobMeasurementMetaData => jobMeasurementMetaData.SetTrackingStateToDeleted());

        int num = await jobMeasurementMetaDataRepository.SaveAsync(jobMeasurementMetaDatas.ToList(), cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} qc industry information(s) affected {1} row(s).", jobMeasurementMetaDatas.Count, num);
        affectedRows += num;
        // This runs only after SaveAsync has returned, so a concurrency exception during the save
        // leaves the custom properties untouched.
        if (!await jobMeasurementMetaDataRepository.DeleteCustomPropertiesAsync(propertyRepository, jobMeasurementMetaDatas.ToList(), cancellationToken, progress).ConfigureAwait(false))
          logger.Warn("Could not delete all custom properties of qc industry information(s).");
      }
      catch (ColibriDbUpdateConcurrencyException ex)
      {
        logger.Error("Error during delete of qc industry information(s)!", ex);
        return false;
      }

      // For example, three items with SaveAsync returning 3 give true, and SaveAsync returning 0
      // gives false.
      return affectedRows != 0;
    }

    public static async Task<bool> DeleteAsync(
      this IJobMeasurementMetaDataRepository jobMeasurementMetaDataRepository,
      JobMeasurementMetaData jobMeasurementMetaData,
      IColibriLogger logger,
      IPropertyRepository propertyRepository,
      IParallelOptionsProvider parallelOptionsProvider,
      CancellationToken cancellationToken,
      IProgress<ProgressInformation> progress)
    {
      // An array implements IList<T>, so the one-element array is accepted directly by the list
      // overload.
      return await jobMeasurementMetaDataRepository.DeleteAsync(new JobMeasurementMetaData[1]
      {
        jobMeasurementMetaData
      }, logger, propertyRepository, parallelOptionsProvider, cancellationToken, progress).ConfigureAwait(false);
    }
  }
}
