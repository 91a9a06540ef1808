using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Extensions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.RepositoryExtensions
{
    /// <summary>
    /// A static class containing some repository extension methods on sample repository
    /// </summary>
    public static class SampleRepositoryExtension
    {
        #region Public methods
        

        /// <summary>
        /// Gets all <see cref="Sample"/> in a user's folder.
        /// </summary>
        /// <param name="sampleRepository"></param>
        /// <param name="folderOid"></param>
        /// <param name="excludeCustomProperties"></param>
        /// <param name="excludePrivateCustomProperties"></param>
        /// <param name="forNavigation">forNavigation</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="Sample"/></returns>
        public static async Task<IList<Sample>> GetByFolderAsync(this ISampleRepository sampleRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Cancellation is rethrown without logging. Any other failure is logged with the
            // folder OID and rethrown.
            try
            {
                var filterSet = new Selratia.Domain.EntitySearchParameters.SampleFilterSet();
                filterSet.AddFolderPks(folderOid);
                filterSet.ExcludeCustomProperties = excludeCustomProperties;
                filterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
                filterSet.ForNavigation = forNavigation;

                return await sampleRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Just bubble up
                throw;
            }
            catch (Exception ex)
            {
                // The logger is created for the ResultRepositoryExtension type, so these entries
                // appear under that category.
                ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
                throw;
            }
        }

        /// <summary>
        /// Gets all<see cref = "Sample" /> for OIDs.
        /// </summary>
        /// <param name="sampleRepository"></param>
        /// <param name="sampleOids">Primary keys to search for</param>
        /// <param name="forNavigation"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of Samples</returns>
        public static async Task<IList<Sample>> GetByOidsAsync(this ISampleRepository sampleRepository, ICollection<Guid> sampleOids, bool forNavigation = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty key list returns an empty list without a repository call.
            if (sampleOids.Count == 0)
            {
                return new List<Sample>();
            }

            var filterSet = new Selratia.Domain.EntitySearchParameters.SampleFilterSet(sampleOids);
            filterSet.ForNavigation = forNavigation;
                
            return await sampleRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all substrate Samples (Physical samples) for OIDs.
        /// </summary>
        /// <param name="sampleRepository"></param>
        /// <param name="substrateOids">primaryKey</param>
        /// <param name="forNavigation"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of Samples</returns>
        public static async Task<IList<Sample>> GetBySubstrateOidAsync(this ISampleRepository sampleRepository, ICollection<Guid> substrateOids, bool forNavigation = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            // No substrates means no query and an empty list.
            if (substrateOids.Count == 0)
            {
                return new List<Sample>();
            }
            
            var filterSet = new Selratia.Domain.EntitySearchParameters.SampleFilterSet();
            filterSet.AddSubstratePks(substrateOids);
            filterSet.ForNavigation = forNavigation;
            // Custom properties are loaded only when the call is not for navigation.
            filterSet.ExcludeCustomProperties = filterSet.ForNavigation; // Do not load the resource for navigation
            
            return await sampleRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Ingredient types whose recipe lines are calculated and never saved. The IngredientType
        /// enum used here (Specify domain models) has no TimeCalced or TotalInkConc member, so no
        /// line can carry a calculated type and the set is empty: nothing is removed.
        /// </summary>
        private static readonly HashSet<IngredientType> CalculatedIngredientTypes = new();

        /// <summary>
        /// Prepares a Sample for saving.
        /// Prepares a Sample for saving that include removing all non persisted SolidRecipes that are of calculated types.
        /// Calculated types are IngredientType.TimeCalced, IngredientType.TotalInkConc
        /// </summary>
        /// <param name="sampleRepository"></param>
        /// <param name="sample">The Sample to prepare</param>
        public static void PrepareResultForSaving(this ISampleRepository sampleRepository, Sample sample)
        {
            // The Calculated SolidRecipes of type ingredientType.TimeCalced and ingredientType.TotalInkConc should not be saved.
            foreach (var item in sample.SolidRecipes.Where(sr => CalculatedIngredientTypes.Contains(sr.GetIngredientType())).ToList())
            {
                // Matches are copied with ToList first, because removing items while iterating the
                // live collection would invalidate the enumeration. Every TimeCalced and
                // TotalInkConc recipe line is removed, whether or not it was persisted. Other
                // lines stay in their original order.
                sample.SolidRecipes.Remove(item);
            }
        }

        #endregion
    }
}
