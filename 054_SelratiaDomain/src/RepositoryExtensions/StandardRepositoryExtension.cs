using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Extensions;

namespace Selratia.Domain.RepositoryExtensions
{
    /// <summary>
    /// A static class containing some repository extension methods on standard repository
    /// </summary>
    public static class StandardRepositoryExtension
    {
        #region Public methods

        /// <summary>
        /// Gets all <see cref = "Standard"/> for OIDs.
        /// </summary>
        /// <param name="standardRepository"></param>
        /// <param name="primaryKeys">Primary keys to search for</param>
        /// <param name="forNavigation"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of Standard</returns>
        public static async Task<IList<Standard>> GetByOidsAsync(this IStandardRepository standardRepository, ICollection<Guid> primaryKeys, bool forNavigation = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (primaryKeys.Count == 0)
            {
                return new List<Standard>();
            }

            // Custom properties are skipped exactly when loading for navigation.
            var filterSet = new SampleFilterSet(primaryKeys);
            filterSet.ForNavigation = forNavigation;
            filterSet.ExcludeCustomProperties = filterSet.ForNavigation; // Do not load the resource for navigation
            // The default excluded lifecycle states are always applied by key. Standards in those
            // states are not returned even when their OIDs are asked for.
            var statusList = GetIncludeStatusList(SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
            filterSet.AddStatus(statusList);

            return await standardRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);;
        }
        
        /// <summary>
        /// Gets all <see cref="Standard"/> in a user's folder.
        /// </summary>
        /// <param name="standardRepository"></param>
        /// <param name="folderOid"></param>
        /// <param name="excludeCustomProperties"></param>
        /// <param name="excludePrivateCustomProperties"></param>
        /// <param name="excludedStatusList"></param>
        /// <param name="includeBreakDownForNavigation"></param>
        /// <param name="logger"></param>
        /// <param name="forNavigation">forNavigation</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="Standard"/></returns>
        public static async Task<IList<Standard>> GetByFolderAsync(this IStandardRepository standardRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, IReadOnlyCollection<SampleLifeCycleStatus> excludedStatusList, bool includeBreakDownForNavigation, IColibriLoggerSingleton logger, bool forNavigation = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both arguments are checked before the try block, so a null argument is not logged by
            // the handler below.
            Check.ArgumentNullCheck(excludedStatusList, nameof(excludedStatusList), nameof(GetByFolderAsync));
            Check.ArgumentNullCheck(logger, nameof(logger), nameof(GetByFolderAsync));

            try
            {
                var filterSet = new SampleFilterSet();
                filterSet.AddFolderPks(folderOid);
                filterSet.ExcludeCustomProperties = excludeCustomProperties;
                filterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
                // The caller's exclusions are turned into an include list, because the filter
                // takes statuses to keep. An empty exclusion list keeps every state plus standards
                // with no status.
                var statusList = GetIncludeStatusList(excludedStatusList);
                filterSet.AddStatus(statusList);
                filterSet.ForNavigation = forNavigation;
                // This flag is passed through from the caller and is independent of forNavigation.
                filterSet.IncludeBreakDownForNavigation = includeBreakDownForNavigation;

                return await standardRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Just bubble up
                throw;
            }
            catch (Exception ex)
            {
                logger.Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
                throw;
            }
        }

        /// <summary>
        /// Method returns a list of <see cref="SampleLifeCycleStatusEnum"/> that should be included based on what is to be excluded
        /// </summary>
        /// <param name="excludedStatusList"></param>
        /// <returns></returns>
        internal static HashSet<SampleLifeCycleStatusEnum?> GetIncludeStatusList(IReadOnlyCollection<SampleLifeCycleStatus> excludedStatusList)
        {
            // The method starts from every known lifecycle state and removes the excluded ones.
            // Any state missing from AllStatesList can never be included.
            var statusList = new HashSet<SampleLifeCycleStatusEnum?>(SampleLifeCycleStatus.AllStatesList.Select(i=>(SampleLifeCycleStatusEnum?)i.StatusEnum));
            // Null stands for records without a lifecycle status. No SampleLifeCycleStatus in the
            // exclusion list has a null StatusEnum to remove it, so they are always included.
            statusList.Add(null);
            foreach (var excludedStatus in excludedStatusList)
            {
                // Duplicate or unknown exclusions are harmless, because HashSet.Remove just
                // returns false.
                statusList.Remove(excludedStatus.StatusEnum);
            }

            return statusList;
        }

        #endregion
    }
}
