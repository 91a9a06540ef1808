using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.RepositoryExtensions
{

    /// <summary>
    /// Convenience queries on the CanData repository built from a CanDataFilterSet.
    /// </summary>
    public static class CanRepositoryExtension
    {
        /// <summary>
        /// Retrieves the CanData of a folder, where the custom properties are also loaded, if not specified otherwise.
        /// </summary>
        /// <param name="canRepository">The CanData repository.</param>
        /// <param name="folderOid">The folder Oid.</param>
        /// <param name="excludeCustomProperties">if set to <c>true</c> exclude custom properties.</param>
        /// <param name="excludePrivateCustomProperties">if set to <c>true</c> [exclude private custom properties].</param>
        /// <param name="forNavigation">if set to <c>true</c> [for navigation].</param>
        /// <returns>The CanData found.</returns>
        public static async Task<IList<CanData>> GetByFolderAsync(
            this ICanDataRepository canRepository,
            Guid folderOid,
            bool excludeCustomProperties,
            bool excludePrivateCustomProperties,
            bool forNavigation = true,
            CancellationToken cancellationToken = default
        )
        {
            // Any failure other than cancellation is logged with the folder oid and rethrown
            // unchanged.
            try
            {
                CanDataFilterSet canDataFilterSet = new CanDataFilterSet();
                canDataFilterSet.AddFolderPks(folderOid);

                canDataFilterSet.ExcludeCustomProperties = excludeCustomProperties;
                canDataFilterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
                canDataFilterSet.ForNavigation = forNavigation;

                IList<CanData> resultCans = await canRepository.GetByFilterAsync(canDataFilterSet,cancellationToken).ConfigureAwait(false);
                return resultCans;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.ObjectFactory.CreateLogger(typeof(CanRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", e);
                throw;
            }
        }

        /// <summary>
        /// Retrieves CanData by its <paramref name="canDataOids"/>. 
        /// </summary>
        /// <param name="canDataRepository">The CanData repository.</param>
        /// <param name="canDataOids">The CanData OIDs.</param>
        /// <param name="excludeCustomProperties">if set to <c>true</c> exclude custom properties.</param>
        /// <param name="forNavigation">if set to <c>true</c> [for navigation].</param>
        /// <returns>The CanData found.</returns>
        public static async Task<IList<CanData>> GetByOidsAsync(
            this ICanDataRepository canDataRepository,
            ICollection<Guid> canDataOids,
            bool excludeCustomProperties,
            bool forNavigation = false,
            CancellationToken cancellationToken = default
        )
        {
            // An empty oid set returns an empty list without a repository call. A null collection
            // is not checked and throws.
            if (canDataOids.Count == 0)
            {
                return new List<CanData>();
            }

            CanDataFilterSet canDataFilterSet = new CanDataFilterSet(canDataOids);
            canDataFilterSet.ExcludeCustomProperties = excludeCustomProperties;
            canDataFilterSet.ForNavigation = forNavigation;

            IList<CanData> canDataResultSet = await canDataRepository.GetByFilterAsync(canDataFilterSet,cancellationToken).ConfigureAwait(false);
            return canDataResultSet;
        }


    }

}
