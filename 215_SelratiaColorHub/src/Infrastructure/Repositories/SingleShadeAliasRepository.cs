/*
 * Reads single shade aliases from the SingleShadeAliases set of the PosDbContext that the provider
 * supplies, filtering either by dealer package or by a list of shade ids.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
    public class SingleShadeAliasRepository : BaseRepository<SingleShadeAlias>, ISingleShadeAliasRepository
    {
        public SingleShadeAliasRepository(IDbContextProvider<PosDbContext> contextProvider,
            ILogger<BaseRepository<SingleShadeAlias>> logger)
            : base(contextProvider, () => contextProvider.GetDbContext().SingleShadeAliases, logger)
        {
        }

        /// <summary>
        /// Returns every alias of one dealer package, or an empty list when it has none.
        /// </summary>
        public async Task<IList<SingleShadeAlias>> GetSingleShadeAliasesForDealerPackage(Guid dealerPackageId)
        {
            return await Dbset()
                .Where(s => s.DealerPackageId == dealerPackageId)
                .ToListAsync();
        }
        
        public async Task<IList<SingleShadeAlias>> GetSingleShadeAliasesByShadeIds(IList<Guid> shadeIds)
        {
            // EF Core turns Contains into a membership test run in the database, so an empty id
            // list matches no rows.
            return await Dbset()
                .Where(s => shadeIds.Contains(s.ShadeId))
                .ToListAsync();
        }
    }
}
