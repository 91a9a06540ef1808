/*
 * Looks up the default version record of a dealer package by package id, returning either the
 * entity or only its Id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
	public class DefaultVersionRepository : BaseRepository<DefaultVersion>, IDefaultVersionRepository
    {
        public DefaultVersionRepository(IDbContextProvider<PosDbContext> contextProvider,
			ILogger<DefaultVersionRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().DefaultVersions, logger)
		{
		}

		public async Task<DefaultVersion> FindByDealerPackageId(Guid dealerPackageId)
		{
			// Null when the package has no default version; if several rows match, which one comes
			// back is not fixed.
			var result = await Dbset().FirstOrDefaultAsync(version => version.DealerPackageId == dealerPackageId);
			return result;
		}
        public async Task<Guid> FindIdByDealerPackageId(Guid dealerPackageId)
        {
            // Selecting Id makes FirstOrDefaultAsync return Guid.Empty, not null, when nothing
            // matches, so callers have to test for Guid.Empty.
            var result = await Dbset().Where(version => version.DealerPackageId == dealerPackageId).Select(d=>d.Id).FirstOrDefaultAsync();
            return result;
        }


    }
}
