/*
 * Marks report-settings relations as deleted and saves them in one repository call, reporting
 * success when any row changed; the single-item overload wraps the relation in an array.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions.Delete;

public static class ReportSettingsRelationRepositoryDeleteExtension
{
	/// <summary>
	/// Every exception is caught, logged as an error and turned into false, so callers never see
	/// the exception itself.
	/// </summary>
	public static async Task<bool> DeleteAsync(this IReportSettingsRelationRepository reportSettingsRelationRepository, IList<ReportSettingsRelation> reportSettingsRelations, CancellationToken cancellationToken)
	{
		var logger = ObjectFactory.Create<IColibriLoggerSingleton>();

		try
		{
			foreach (var reportSettingsRelation in reportSettingsRelations)
			{
				reportSettingsRelation.SetTrackingStateToDeleted();
			}

			var res = await reportSettingsRelationRepository.SaveAsync(reportSettingsRelations, cancellationToken).ConfigureAwait(false);

			logger.DebugFormat("Delete of {0} ReportSettingsRelation(s) affected {1} row(s).", reportSettingsRelations.Count, res);
			// Any nonzero row count counts as success. For example, three relations saving two
			// rows still return true.
			return res != 0;
		}
		catch (Exception exception)
		{
			logger.Error("Delete failed!", exception);
			return false;
		}
	}

	public static async Task<bool> DeleteAsync(this IReportSettingsRelationRepository reportSettingsRelationRepository, ReportSettingsRelation reportSettingsRelation, CancellationToken cancellationToken)
	{
		return await DeleteAsync(reportSettingsRelationRepository, new[] { reportSettingsRelation }, cancellationToken).ConfigureAwait(false);
	}
}
