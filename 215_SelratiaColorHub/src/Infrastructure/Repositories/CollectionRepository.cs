/*
 * Reads and looks up collections through the base repository's Dbset(), and fills each
 * collection's ShadeIds from a separate query on the Shades set. Every method that returns
 * collections by filter, id list or single id calls AttachShadeIdsToCollection on the loaded rows;
 * GetAllWithExclude, FindByName and GetCollectionName do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
namespace Selratia.ColorHub.Infrastructure.Repositories
{
    public class CollectionRepository : BaseRepository<Collection>, ICollectionRepository
    {
        public CollectionRepository(
            IDbContextProvider<PosDbContext> contextProvider,
            ILogger<BaseRepository<Collection>> logger) : base(contextProvider,
            () => contextProvider.GetDbContext().Collection,
           logger)
        {
        }

        /// <summary>
        /// The name filter runs in the database, with a null or empty filter matching every row,
        /// and all matches are loaded. Shade ids and the empty check run in memory, and because
        /// Select, Where and Take are lazy, shade queries stop once enough collections pass.
        /// Example: maxNumResults 2, includeEmpty false, rows A (no shades), B, C, D: shades are
        /// queried for A, B and C, A is dropped, and D is never queried.
        /// </summary>
        public async Task<IList<Collection>> GetFilteredCollections(string searchFilter, int maxNumResults, bool includeEmpty)
        {
            var filteredCollections = (await Dbset().Where(c => string.IsNullOrEmpty(searchFilter) || c.Name.Contains(searchFilter)).ToListAsync())
                .Select(c => AttachShadeIdsToCollection(c))
                .Where(c => includeEmpty || c.ShadeIds.Any())
                .Take(maxNumResults)
                .ToList();
            return filteredCollections;
        }

        public async Task<bool> ExistsByName(string name)
        {
            return await Dbset().AnyAsync(c => c.Name == name);
        }

        public async Task<IList<Collection>> GetCollectionsByIds(IList<Guid> ids)
        {
            var collections = await Dbset().Where(c => ids.Contains(c.Id)).ToListAsync();
            collections.ForEach(c => AttachShadeIdsToCollection(c));
            return collections;
        }

        /// <summary>
        /// SingleOrDefaultAsync throws if two rows share the id, and returns null when none does,
        /// in which case no shade query runs.
        /// </summary>
        public override async Task<Collection?> FindById(Guid id)
        {
            var collection = await Dbset().Where(c => c.Id == id).SingleOrDefaultAsync();
            if (collection == null) return null;
            return AttachShadeIdsToCollection(collection);
        }

        public async Task<Collection> FindByName(string collectionName)
        {
            // Returns null when no name matches, and does not attach shade ids.
            return await Dbset().FirstOrDefaultAsync(collection => collection.Name.Equals(collectionName));
        }

        /// <summary>
        /// Loads rows only, so ShadeIds is not filled here.
        /// </summary>
        public async Task<IList<Collection>> GetAllWithExclude(IList<Guid> excludedIds)
        {
            return await Dbset().Where(collection => !excludedIds.Contains(collection.Id)).ToListAsync();
        }

        public async Task<String> GetCollectionName(Guid id)
        {
            // Projects just the name, so the entity is not loaded, and yields null when the id is
            // absent.
            return await Dbset().Where(c => c.Id == id).Select(c => c.Name).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Mutates and returns the same instance so it can be used inside Select; it issues one
        /// shade query per call.
        /// </summary>
        private Collection AttachShadeIdsToCollection(Collection collection)
        {
            collection!.ShadeIds = ContextProvider.GetDbContext().Shades.Where(s => s.CollectionId == collection.Id).Select(s => s.Id).ToHashSet()!;
            return collection;
        }
    }
}
