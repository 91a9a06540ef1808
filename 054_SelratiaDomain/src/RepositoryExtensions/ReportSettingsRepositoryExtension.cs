/*
 * Loads report settings through ReportSettingsFilterSet queries, either for one folder or for a
 * collection of primary keys. Each method sets the navigation flag and custom property exclusions
 * on the filter, then makes a single repository call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Domain.RepositoryExtensions;

public static class ReportSettingsRepositoryExtension
{
    /// <summary>
    /// forNavigation defaults to true here, and both custom property exclusions come straight from
    /// the caller.
    /// </summary>
    public static async Task<IList<ReportSettings>> GetByFolderAsync(this IReportSettingsRepository reportSettingsRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default)
    {
        try
        {
            var resultFilterSet = new ReportSettingsFilterSet();
            resultFilterSet.AddFolderPks(folderOid);
            resultFilterSet.ExcludeCustomProperties = excludeCustomProperties;
            resultFilterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
            resultFilterSet.ForNavigation = forNavigation;

            return await reportSettingsRepository.GetByFilterAsync(resultFilterSet, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown before the general handler, so it is not logged as a folder
            // error.
            throw;
        }
        catch (Exception e)
        {
            var logger = ObjectFactory.CreateLogger(typeof(ReportSettingsRepositoryExtension));
            // The failure is logged with the folder oid and rethrown unchanged, so the error is
            // not swallowed.
            logger.Error($"Error while retrieving folder content for folder with OID={folderOid}", e);
            throw;
        }
    }

    public static async Task<IList<ReportSettings>> GetByOidsAsync(this IReportSettingsRepository reportSettingsRepository, ICollection<Guid> primaryKeys, bool forNavigation = false, CancellationToken cancellationToken = default)
    {
        // An empty key collection returns a new empty list and skips the repository.
        if (primaryKeys.Count == 0)
        {
            return new List<ReportSettings>();
        }

        var filterSet = new ReportSettingsFilterSet(primaryKeys);
        filterSet.ForNavigation = forNavigation;
        // Custom properties are excluded only for navigation loads; with the default of false they
        // are included.
        filterSet.ExcludeCustomProperties = forNavigation;

        return await reportSettingsRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }
}
