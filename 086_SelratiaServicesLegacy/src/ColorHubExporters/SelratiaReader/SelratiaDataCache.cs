/*
 * Holds source-side data for an export run: a bounded recipe buffer, the can list, the
 * system-to-product map, and colorant sets fetched from the repository once per id. GetColorantSet
 * is the only member that reaches the repository, and it caches by id, so later calls for the same
 * set return the stored object. Dispose releases the buffer and empties the collections.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;
using System.Collections.Concurrent;

namespace Selratia.Services.Legacy.ColorHubExporters.SelratiaReader
{
    /// <summary>
    /// Cache for 'Selratia' database objects.
    /// </summary>
    public class SelratiaDataCache : IDisposable
    {
        /// <summary>
        /// Resolved once through the service locator and used only by GetColorantSet.
        /// </summary>
        private readonly IColorantSetRepository colorantSetRepository;
        /// <summary>
        /// Keyed by colorant set id; entries stay until Dispose clears them.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ColorantSet> colorantSetsCache;

        public SelratiaDataCache()
        {
            colorantSetRepository = ObjectFactory.Create<IColorantSetRepository>();
            // The buffer has a bounded capacity: once it is full, adding blocks until a consumer
            // takes a recipe.
            RecipeBuffer = new BlockingCollection<ColorHubRecipe>(MelvatiaPaintExportSettings.RecipeBlockingCollectionBufferSize);
            CanList = [];
            colorantSetsCache = [];
            SystemProductMap = [];
        }

        /// <summary>
        /// Read recipes into a buffer before processing in batches.
        /// </summary>
        public BlockingCollection<ColorHubRecipe> RecipeBuffer { get; }

        /// <summary>
        /// List of CANs. Needed to make sure we ignore all ProductSizeOids in ProductSizeShades
        /// that aren't a can.
        /// </summary>
        public IList<ColorHubCan> CanList { get; }

        /// <summary>
        /// ProductOids() read from System table.
        /// </summary>
        public ConcurrentDictionary<Guid, SysProduct> SystemProductMap { get; }

        /// <summary>
        /// The collections that will be exported. These will come from the selection
        /// of products the version is assigned.
        /// </summary>
        public IEnumerable<string> Collections
        {
            get
            {
                // Recomputed on every read; a Collection value shared by several products appears
                // once.
                return SystemProductMap
                    .Select(x => x.Value.Collection).Distinct();
            }
        }

        /// <summary>
        /// Return a cached colorant set, or get added and return colorants set.
        /// </summary>
        /// <param name="colorantSetGuid"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public ColorantSet GetColorantSet(Guid colorantSetGuid, CancellationToken cancellationToken)
        {
            // GetOrAdd may run the factory more than once when two threads ask for the same
            // uncached id, but only one result is stored and both callers get that result.
            return colorantSetsCache.GetOrAdd(colorantSetGuid, (Guid oid) =>
            {
                // The async repository call runs on the thread pool and .Result blocks until it
                // finishes; a failure surfaces as an AggregateException, and a null result is
                // cached like any other value.
                return Task.Run(
                    async () => await ColorantSetRepositoryExtension.GetSingleForCanAsync(colorantSetRepository, oid, cancellationToken),
                    cancellationToken)
                .Result;
            });
        }

        /// <summary>
        /// IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the buffer and clear all caches.
            RecipeBuffer?.Dispose();
            // After clearing, GetColorantSet goes back to the repository for every set.
            colorantSetsCache.Clear();
            SystemProductMap.Clear();
            CanList.Clear();
        }
    }
}
