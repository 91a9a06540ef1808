/*
 * Marks each report setting as deleted when IsDeleteAllowed permits, saves the whole list, and
 * then removes custom properties for the allowed items. The returned flag reflects only whether
 * the save affected any rows.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System.Linq;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class ReportSettingsRepositoryDeleteExtension
{
	public static async Task<bool> DeleteAsync(this IReportSettingsRepository reportSettingsRepository, IList<ReportSettings> reportSettings, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		var logger = ObjectFactory.CreateLogger(typeof(ReportSettingsRepositoryDeleteExtension));
		var customPropertyValueRepository = ObjectFactory.Create<IPropertyRepository>();

		progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 1, 4));

		try
		{
			// Runs the check and marking in parallel, bounded by the provider's degree of
			// parallelism. Items that fail the check keep the tracking state they already had.
			Parallel.ForEach(reportSettings, new ParallelOptions { MaxDegreeOfParallelism = ObjectFactory.Create<IParallelOptionsProvider>().GetMaxDegreeOfParallelism() }, (ReportSettings reportSetting) =>
			{
				if (!reportSetting.IsDeleteAllowed(cancellationToken, progress))
				{
					logger.DebugFormat("Delete of ReportSettings ({0}) not allowed.", reportSetting.Oid);
					return;
				}

				reportSetting.SetTrackingStateToDeleted();
			});

			progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 2, 4));

			// The allowed list is rebuilt by calling IsDeleteAllowed again. Because it reads only
			// collection counts, it matches the parallel pass as long as those collections have
			// not changed.
			var allowedReportSettings = reportSettings.Where(r => r.IsDeleteAllowed(cancellationToken, progress)).ToList();

			// The whole input list is saved, including items this method did not mark as deleted.
			var res = await reportSettingsRepository.SaveAsync(reportSettings, cancellationToken).ConfigureAwait(false);

			logger.DebugFormat("Delete of {0} ReportSettings affected {1} row(s).", reportSettings.Count, res);

			progress?.Report(new ProgressInformation(LiteralsResx.Deleting, ProgressInfoType.Ok, 0, 3, 4));
			// Only the custom properties of items allowed to be deleted are removed.
			if (!await reportSettingsRepository.DeleteCustomPropertiesAsync(customPropertyValueRepository, allowedReportSettings, cancellationToken, progress).ConfigureAwait(false))
			{
				logger.Warn("Could not delete all custom properties.");
			}

			// A failure to remove custom properties only logs a warning; it does not affect this
			// result.
			return res != 0;
		}
		catch (ColibriDbUpdateConcurrencyException exception)
		{
			logger.Error("Could not delete ReportSettings!", exception);
			return false;
		}
	}

	public static async Task<bool> DeleteAsync(this IReportSettingsRepository reportSettingsRepository, ReportSettings reportSetting, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		return await DeleteAsync(reportSettingsRepository, new[] { reportSetting }, cancellationToken, progress).ConfigureAwait(false);
	}

	/// <summary>
	/// Allows deletion while the combined count of folder links and relations is below 2. For
	/// example, 1 folder and 0 relations gives 1, which is allowed, while 1 and 1 gives 2, which is
	/// refused.
	/// </summary>
	public static bool IsDeleteAllowed(this ReportSettings reportSetting, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
	{
		return (reportSetting.FolderReportSettings.Count + reportSetting.ReportSettingsRelations.Count) < 2;
	}
}
