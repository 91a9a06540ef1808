/*
 * Deletes raw job measurement data records along with their custom properties. The list overload
 * treats a null or empty list as already done and returns true. Otherwise it clears overblack
 * spectral data and marks every record as deleted in parallel, then saves the records. Properties
 * are deleted next, and a failure there only produces a warning. The result depends on the saved
 * row count. The single-item overload wraps its argument and calls the list overload.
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

public static class JobMeasurementDataDeleteExtension
{
	public static async Task<bool> DeleteAsync(this IJobMeasurementDataRepository jobMeasurementDataRepository,
		IList<JobMeasurementData> jobMeasurementDatas, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		IObjectFactory objectFactory = ServiceLocator.ObjectFactory;
		var parallelOptions = new ParallelOptions
		{
			MaxDegreeOfParallelism = objectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism(),
		};
		var propertyRepository = objectFactory.Create<IPropertyRepository>();
		IColibriLogger logger = objectFactory.CreateLogger(typeof(JobMeasurementDataDeleteExtension));
		int affectedRows = 0;
		// The null-conditional count makes this log safe for a null list, which the next check
		// then handles.
		logger.DebugFormat("Try to delete {0} raw measurement data(s).", jobMeasurementDatas?.Count ?? 0);
		if (jobMeasurementDatas.IsNullOrEmpty())
		{
			logger.DebugFormat("Totally {0} row(s) affected.", affectedRows);
			return true;
		}

		try
		{
			Parallel.ForEach(jobMeasurementDatas, parallelOptions, jobMeasurementData =>
			{
				// Only records whose Data is JobMeasurementDataOverblack have
				// OverblackSpectralData cleared before they are marked deleted.
				if (jobMeasurementData.Data is JobMeasurementDataOverblack jobMeasurementDataOverblack)
				{
					jobMeasurementDataOverblack.OverblackSpectralData = null;
				}

				jobMeasurementData.SetTrackingStateToDeleted();
			});
			// The records were marked in place, so a plain copy of the input list carries the
			// Deleted state into the save.
			int deletdRows = await jobMeasurementDataRepository
				.SaveAsync(jobMeasurementDatas.ToList(), cancellationToken).ConfigureAwait(false);
			logger.DebugFormat("Delete of {0} raw measurement data(s) affected {1} row(s).", jobMeasurementDatas.Count,
				deletdRows);
			affectedRows += deletdRows;

			if (!await jobMeasurementDataRepository
				    .DeleteCustomPropertiesAsync(propertyRepository, jobMeasurementDatas.ToList(),
					    cancellationToken, progress).ConfigureAwait(false))
			{
				logger.Warn("Could not delete all custom properties of raw measurement data(s).");
			}

			// Unlike the other delete extensions, a save that affects zero rows returns false
			// here, even though no exception was thrown.
			return affectedRows != 0;
		}
		catch (ColibriDbUpdateConcurrencyException ex)
		{
			logger.Error("Error during delete of raw measurement data(s)!", ex);
			return false;
		}
	}

	public static async Task<bool> DeleteAsync(this IJobMeasurementDataRepository jobMeasurementDataRepository,
		JobMeasurementData jobMeasurementData, CancellationToken cancellationToken,
		IProgress<ProgressInformation> progress)
	{
		return await jobMeasurementDataRepository
			.DeleteAsync(new[] { jobMeasurementData }, cancellationToken, progress)
			.ConfigureAwait(false);
	}
}
