using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using Selratia.Framework.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Domain.RepositoryExtensions
{
    /// <summary>
    /// A static class containing some repository extension methods on result repository
    /// </summary>
    public static class ResultRepositoryExtension
    {
        /// <summary>
        /// Maximum number of sample keys sent in one filter query. For example, 1,200 standard
        /// sample keys become three queries of 500, 500 and 200 keys, and their results are
        /// concatenated in chunk order.
        /// </summary>
        private const int ChunkSize = 500;

        #region Public methods

        ///<summary>
        /// Gets all <see cref="Result"/>s for a PrimaryKey.
        /// </summary>
        /// <param name = "resultRepository"></param>
        /// <param name="primaryKeys">PrimaryKeys to search for</param>
        /// <param name="forNavigation">Flag indicating whether the navigation is later started. Than the physical samples will also be loaded up.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of Results</returns>
        public static async Task<IList<Result>> GetByOidsAsync(this IResultRepository resultRepository, ICollection<Guid> primaryKeys, bool forNavigation, CancellationToken cancellationToken)
        {
            // An empty key list returns a new empty list without querying. Without this check, a
            // filter set with no keys would reach the repository.
            if (primaryKeys.Count == 0)
            {
                return new List<Result>();
            }
            var filterSet = new ResultFilterSet(primaryKeys);
            // The navigation flag is passed on as ForNavigation, as in the other lookups, and
            // custom properties are not loaded for navigation.
            filterSet.ForNavigation = forNavigation;
            filterSet.ExcludeCustomProperties = forNavigation;
            return await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all <see cref="Result"/>s in a user's folder.
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="folderOid"></param>
        /// <param name="excludeCustomProperties"></param>
        /// <param name="excludePrivateCustomProperties"></param>
        /// <param name="forNavigation">forNavigation</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="Result"/></returns>
        public static async Task<IList<Result>> GetByFolderAsync(this IResultRepository resultRepository, Guid folderOid, bool excludeCustomProperties, bool excludePrivateCustomProperties, bool forNavigation, CancellationToken cancellationToken)
        {
            try
            {
                var filterSet = new ResultFilterSet();
                filterSet.AddFolderPks(folderOid);
                // The filter always excludes custom properties, whatever the arguments say. When
                // they are wanted, they are loaded below with one folder-wide property query
                // instead.
                filterSet.ExcludeCustomProperties = true;
                filterSet.ExcludePrivateCustomProperties = true;
                // Only the last sequence of each result is returned from the folder.
                filterSet.OnlyLastSequence = true;
                filterSet.ForNavigation = forNavigation;
                var allResults = await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

                var results = allResults.ToList();
                // The property repository and cache are skipped when the folder has no results or
                // the caller excluded custom properties.
                if (results.Count > 0 && !excludeCustomProperties)
                {
                    var propertyRepository = ObjectFactory.Create<IPropertyRepository>();
                    var resultCustomPropertyService = ObjectFactory.Create<ICustomPropertyService>();
                    var propertyTypeByIdCache = ObjectFactory.Create<IPropertyTypeByIdCache>();
                    
                    // The private/public choice from the caller is applied here, not in the result
                    // filter above.
                    var properties = await propertyRepository.GetByFolderAsync(folderOid, excludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
                    var types = await propertyTypeByIdCache.GetPropertyTypesAsync(cancellationToken);
                    // A property whose type ID is not in the cache gets a null type from
                    // GetValueOrDefault rather than throwing.
                    var domainResultProperties = properties.Select(i => new DomainCustomProperty(i, types.GetValueOrDefault(i.PropertyTypeId))).ToList();

                    // This attaches the folder's properties to the results already in memory. It
                    // depends on the results list being materialized by ToList above.
                    resultCustomPropertyService.LoadCustomProperties(results, domainResultProperties);
                }

                return results;
            }
            catch (OperationCanceledException)
            {
                // Just bubble up
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged with the folder OID and then rethrown, so callers still see
                // the failure. Cancellation skips logging through the catch above.
                ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension)).Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
                throw;
            }
        }

        /// <summary>
        /// Loads required data needed to get the Result into navigation
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="resultOids"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Collection of <see cref="Result"/></returns>
        public static async Task<IList<Result>> LoadForNavigationAsync(this IResultRepository resultRepository, IList<Guid> resultOids, CancellationToken cancellationToken)
        {
            // Unlike the other OID lookups, an empty list is not short-circuited here and goes to
            // the repository as is.
            var filterSet = new ResultFilterSet(resultOids);
            filterSet.OnlyLastSequence = true; // Getting only the last result instead of getting all sequences
            filterSet.ForNavigation = true; // This is for read only data for navigation
            filterSet.ExcludePhysical = true; // This is only using standard Custom Property results for the navigation
            filterSet.ExcludePredicted = true; // This is only using standard Custom Property results for the navigation
            filterSet.ExcludeSharedBlobs = true;
            filterSet.ExcludeStandard = true; // This is only using standard Custom Property results for the navigation
            filterSet.ExcludeTarget = true; // This is only using standard Custom Property results for the navigation

            return await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all Results in folders and sub folders that has the FolderOidList passed in as access or managed.
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="folderOid"></param>
        /// <param name="filterSet"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Results</returns>
        public static async Task<IList<Result>> GetResultsByFoldersAndSubfoldersAsync(this IResultRepository resultRepository, Guid folderOid, ResultFilterSet filterSet, CancellationToken cancellationToken)
        {
            var objFac = ObjectFactory;
            var folderRepository = objFac.Create<IFolderRepository>();
            var userState = objFac.Create<IUserState>();
            // The -1 is passed as the depth argument of the recursive folder lookup. The flattened
            // list supplies every folder whose results are collected.
            var folders = await folderRepository.GetFoldersRecursiveFlattenedAsync(userState, folderOid, -1, cancellationToken).ConfigureAwait(false);
            IList<Guid> folderOidList = new List<Guid>(folders.Count);
            foreach (var folder in folders)
            {
                folderOidList.Add(folder.Oid);
            }
            // This calls the synchronous overload, so the repository query blocks inside this
            // async method.
            return GetResultsByFolderOids(resultRepository, folderOidList, filterSet, cancellationToken);
        }

        /// <summary>
        /// Gets all results in the given folders
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="folderOidList"></param>
        /// <param name="filterSet"></param>
        /// <param name="cancellationToken"></param>
        public static IList<Result> GetResultsByFolderOids(this IResultRepository resultRepository, IList<Guid> folderOidList, ResultFilterSet filterSet, CancellationToken cancellationToken)
        {
            // With no folders, nothing is added to the filter and no query is made.
            if (folderOidList.Count == 0)
            {
                return new List<Result>();
            }
            // The folder keys are added to the caller's filter set, so that object is changed.
            // Reusing it afterwards carries these folder keys along.
            foreach (var pk in folderOidList)
            {
                filterSet.AddFolderPks(pk);
            }
            // ReSharper disable once MethodHasAsyncOverload
            return resultRepository.GetByFilter(filterSet, cancellationToken);
        }
        
        ///<summary>
        /// Gets all <see cref="Result"/>s' for StandardSamples.
        /// </summary>
        ///<param name="resultRepository"></param>
        /// <param name="standardSampleOids"></param>
        /// <param name="forNavigation">Flag indicating whether the navigation is later started. Than all custom properties will also be loaded.</param>
        /// <param name="excludeCustomProperties">Flag indicating whether custom properties should be loaded or not.</param>
        /// <param name="cancellationToken"></param>
        /// <param name="progress">Progress</param>
        /// <returns>Collection of Results</returns>
        public static async Task<IList<Result>> GetByStandardSamplePkAsync(this IResultRepository resultRepository, ICollection<Guid> standardSampleOids, bool forNavigation, bool excludeCustomProperties, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            // The progress argument is not used here or in the other two chunked lookups.
            if (standardSampleOids.Count == 0)
            {
                return new List<Result>();
            }

            var sampleResults = new List<Result>();
            var chunks = standardSampleOids.SplitInChunks(ChunkSize);
            foreach (var chunk in chunks)
            {
                // A new filter set is built for each chunk, so keys from earlier chunks are not
                // carried into the next query. Results are not deduplicated across chunks.
                var filterSet = new ResultFilterSet { ForNavigation = forNavigation, ExcludeCustomProperties = excludeCustomProperties};
                filterSet.AddStandardSamplePks(chunk);

                // Fetch
                sampleResults.AddRange(
                    await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)
                );
            }
            
            return sampleResults;
        }
        
        
        ///<summary>
        /// Gets all <see cref="Result"/>s' for PhysicalSamples.
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="physicalSampleOids"></param>
        /// <param name="forNavigation">Flag indicating whether the navigation is later started. Than all custom properties will also be loaded.</param>
        /// <param name="excludeCustomProperties">Flag indicating whether custom properties should be loaded or not.</param>
        /// <param name="cancellationToken"></param>
        /// <param name="progress">Progress</param>
        /// <returns>Collection of Results</returns>
        public static async Task<IList<Result>> GetByPhysicalSamplePkAsync(this IResultRepository resultRepository, ICollection<Guid> physicalSampleOids, bool forNavigation, bool excludeCustomProperties, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            if (physicalSampleOids.Count == 0)
            {
                return new List<Result>();
            }

            var sampleResults = new List<Result>();
            var chunks = physicalSampleOids.SplitInChunks(ChunkSize);
            foreach (var chunk in chunks)
            {
                // A fresh filter set is made per chunk, as in the standard-sample lookup. The
                // navigation and custom-property flags are applied the same way to every chunk.
                var filterSet = new ResultFilterSet { ForNavigation = forNavigation, ExcludeCustomProperties = excludeCustomProperties};
                filterSet.AddPhysicalSamplePks(chunk);

                // Fetch
                sampleResults.AddRange(
                    await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)
                );
            }
            
            return sampleResults;
        }
        
        ///<summary>
        /// Gets all <see cref="Result"/>s' for PredictedSamples.
        /// </summary>
        /// <param name="resultRepository"></param>
        /// <param name="predictedSampleOids"></param>
        /// <param name="forNavigation">Flag indicating whether the navigation is later started. Than all custom properties will also be loaded.</param>
        /// <param name="excludeCustomProperties">Flag indicating whether custom properties should be loaded or not.</param>
        /// <param name="cancellationToken"></param>
        /// <param name="progress">Progress</param>
        /// <returns>Collection of Results</returns>
        public static async Task<IList<Result>> GetByPredictedSamplePkAsync(this IResultRepository resultRepository, ICollection<Guid> predictedSampleOids, bool forNavigation, bool excludeCustomProperties, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
        {
            if (predictedSampleOids.Count == 0)
            {
                return new List<Result>();
            }

            var sampleResults = new List<Result>();
            var chunks = predictedSampleOids.SplitInChunks(ChunkSize);
            foreach (var chunk in chunks)
            {
                // A fresh filter set is made per chunk, so each query holds at most ChunkSize
                // predicted sample keys.
                var filterSet = new ResultFilterSet { ForNavigation = forNavigation, ExcludeCustomProperties = excludeCustomProperties};
                filterSet.AddPredictedSamplePks(chunk);

                // Fetch
                sampleResults.AddRange(
                    await resultRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)
                );
            }
            
            return sampleResults;
        }

        #endregion
    }
}
