/*
 * Reads and updates dealer packages in the PosDbContext through Entity Framework Core queries on
 * the set handed to the base repository. Lookups by name or id return null when nothing matches.
 * The shade property type methods load that collection eagerly with Include, so it can be read, or
 * replaced in place before the base Update is awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
    public class DealerPackageRepository : BaseRepository<DealerPackage>, IDealerPackageRepository
    {
        /// <summary>
        /// The set is passed as a lambda rather than a value, so the provider's GetDbContext is
        /// called each time the lambda runs, not once at construction.
        /// </summary>
        public DealerPackageRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<DealerPackageRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().DealerPackages, logger)
        {
        }

        public async Task<DealerPackage> GetDealerPackageByName(string name)
        {
            // FirstOrDefaultAsync gives null for no match; with no ordering, which package comes
            // back when several share a name is not fixed.
            var result = await Dbset().FirstOrDefaultAsync(package => package.Name == name);

            return result;
        }


        public async Task<string> GetDealerPackageName(Guid id)
        {
            var result = await Dbset().FirstOrDefaultAsync(c => c.Id == id);
            // The null-conditional access returns null for an unknown id instead of throwing.
            return result?.Name;
        }

        public async Task<IList<string>> GetDealerPackageNames(IList<Guid> ids)
        {
            // ids.Contains becomes an IN filter, and only names of existing ids come back, so the
            // list can be shorter than ids and does not line up with it by position.
            var result = await Dbset().Where(c => ids.Contains(c.Id)).Select(c => c.Name).ToListAsync();

            return result;
        }

        public async Task<DealerPackageShadePropertyTypesResult> GetShadePropertyTypesById(Guid id)
        {
            // Without Include the ShadePropertyTypes collection would not be loaded with the
            // package; an unknown id returns null rather than an empty result.
            var result = await Dbset().Include(dp => dp.ShadePropertyTypes).FirstOrDefaultAsync(dp => dp.Id == id);

            return result == null ? null : new DealerPackageShadePropertyTypesResult(result.ShadePropertyTypes);
        }

        public async Task<IList<ShadePropertyType>> AssignShadePropertyTypes(Guid id, IList<ShadePropertyType> shadePropertyTypes)
        {
            var result = await Dbset().Include(dp => dp.ShadePropertyTypes).FirstOrDefaultAsync(dp => dp.Id == id);
            // An unknown id returns an empty list and writes nothing.
            if (result == null)
                return new List<ShadePropertyType>();

            // Clear then AddRange replaces the whole loaded collection: existing A,B with input
            // B,C leaves B,C.
            result.ShadePropertyTypes.Clear();
            result.ShadePropertyTypes.AddRange(shadePropertyTypes);
            await Update(result);

            // Returns the input list as given, not a re-read of what was stored.
            return shadePropertyTypes;
        }
    }
}
