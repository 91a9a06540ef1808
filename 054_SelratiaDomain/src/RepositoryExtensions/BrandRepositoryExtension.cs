using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.RepositoryExtensions
{

    /// <summary>
    /// Convenience queries on the brand repository built from a BrandFilterSet.
    /// </summary>
    public static class BrandRepositoryExtension
    {
        /// <summary>
        /// Retrieves the brands of a folder, where the custom properties are also loaded, if not specified otherwise.
        /// </summary>
        /// <param name="brandRepository">The brand repository.</param>
        /// <param name="folderOid">The folder Oid.</param>
        /// <param name="excludeCustomProperties">if set to <c>true</c> exclude custom properties.</param>
        /// <param name="excludePrivateCustomProperties">if set to <c>true</c> [exclude private custom properties].</param>
        /// <param name="forNavigation">if set to <c>true</c> [for navigation].</param>
        /// <returns>The brands found.</returns>
        public static async Task<IList<Brand>> GetByFolderAsync(
            this IBrandRepository brandRepository,
            Guid folderOid,
            bool excludeCustomProperties,
            bool excludePrivateCustomProperties,
            bool forNavigation = true,
            CancellationToken cancellationToken = default
        )
        {
            // Failures are logged with the folder oid and then rethrown, so callers still see the
            // original exception.
            try
            {
                BrandFilterSet brandFilterSet = new BrandFilterSet();
                brandFilterSet.AddFolderPks(folderOid);

                brandFilterSet.ExcludeCustomProperties = excludeCustomProperties;
                brandFilterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
                brandFilterSet.ForNavigation = forNavigation;

                IList<Brand> resultBrands = await brandRepository.GetByFilterAsync(brandFilterSet, cancellationToken).ConfigureAwait(false);
                return resultBrands;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.ObjectFactory.CreateLogger(typeof(BrandRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", e);
                throw;
            }
        }

        /// <summary>
        /// Retrieves brands by their <paramref name="brandOids"/>. 
        /// </summary>
        /// <param name="brandRepository">The brand repository.</param>
        /// <param name="brandOids">The brand oids.</param>
        /// <param name="excludeCustomProperties">if set to <c>true</c> exclude custom properties.</param>
        /// <param name="forNavigation">if set to <c>true</c> [for navigation].</param>
        /// <returns>The brands found.</returns>
        public static async Task<IList<Brand>> GetByOidsAsync(
            this IBrandRepository brandRepository,
            ICollection<Guid> brandOids,
            bool excludeCustomProperties,
            bool forNavigation = false,
            CancellationToken cancellationToken = default
        )
        {
            // An empty oid set returns an empty list without a repository call. A null collection
            // throws here, because it is not checked.
            if (brandOids.Count == 0)
            {
                return new List<Brand>();
            }

            BrandFilterSet brandFilterSet = new BrandFilterSet(brandOids);
            brandFilterSet.ExcludeCustomProperties = excludeCustomProperties;
            brandFilterSet.ForNavigation = forNavigation;

            IList<Brand> brands = await brandRepository.GetByFilterAsync(brandFilterSet, cancellationToken).ConfigureAwait(false);
            return brands;
        }


    }

}
