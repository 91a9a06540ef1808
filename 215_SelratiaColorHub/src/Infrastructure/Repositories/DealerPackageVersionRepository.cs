/*
 * Reads and writes dealer package versions, whose rows carry a Json column that can be large. Save
 * raises the command timeout around the base save. The NoJson queries project id, package id,
 * version, description and dates into DealerPackageVersionNoJson, so Json is not fetched.
 * GetJsonByVersionId streams Json from a raw ADO.NET reader instead of loading the entity.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Utils;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
	public class DealerPackageVersionRepository : BaseRepository<DealerPackageVersion>, IDealerPackageVersionRepository
    {
		public DealerPackageVersionRepository(IDbContextProvider<PosDbContext> contextProvider,
			ILogger<DealerPackageVersionRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().DealerPackageVersions, logger)
		{
		}

        public async override Task<DealerPackageVersion> Save(DealerPackageVersion p)
		{
			// The timeout is set on the shared context, so it is raised to 120 seconds for the
			// base save and then put back; a null current value is restored as 30. If base.Save
			// throws, the restore line is not reached and the context keeps 120.
			var currentTimeOut = ContextProvider.GetDbContext().Database.GetCommandTimeout() ?? 30;

			ContextProvider.GetDbContext().Database.SetCommandTimeout(120);

			await base.Save(p);

			ContextProvider.GetDbContext().Database.SetCommandTimeout(currentTimeOut);

			return p;
		}

		public async Task<DealerPackageVersion> GetByVersion(Guid packageId, string version)
		{
			// Matches on both package id and version string; null if that pair does not exist.
			var result = await Dbset().FirstOrDefaultAsync(v => v.DealerPackageId == packageId && v.Version == version);
			return result;
		}

		public override async Task<DealerPackageVersion> FindById(Guid id)
		{
            // Overrides the base lookup with a plain FirstOrDefaultAsync on Id, giving null for an
            // unknown id.
            var result = await Dbset().FirstOrDefaultAsync(version => version.Id == id);
            return result;
		}

        public async Task<IList<Guid>> FindIdsByDealerPackageId(Guid packageId)
        {
            // Only the Id column is selected; a package with no versions gives an empty list.
            var result = await Dbset().Where(v=>v.DealerPackageId == packageId).Select(d=>d.Id).ToListAsync();
            return result;
        }
        public async Task<DealerPackageVersionNoJson> FindByIdNoJson(Guid id)
		{
            // Projecting in Select makes EF Core fetch only the listed columns, leaving Json in
            // the database; null when no row matches.
            var result = await Dbset().Where(version => version.Id == id)
                .Select(version => new DealerPackageVersionNoJson(version.Id, version.DealerPackageId, version.Version, version.Description, version.CreationDate, version.ModificationDate)).FirstOrDefaultAsync();
            return result;
		}

		public StreamableDisposible GetJsonByVersionId(Guid id)
		{
			var query = "select Json from pos.DealerPackageVersions where Id = @id";
			// The command is disposed when the method ends, but the reader is handed on with the
			// stream, so releasing it falls to whoever holds the returned object.
			using var command = ContextProvider.GetDbContext().Database.GetDbConnection().CreateCommand();
			command.CommandText = query;
			var idParameter = command.CreateParameter();
			idParameter.ParameterName = "@id";
			idParameter.Value = id;
			command.Parameters.Add(idParameter);
			// Opens the context's connection only when it is closed, so one EF already opened is
			// reused; nothing here closes it.
			if (command.Connection is {State: System.Data.ConnectionState.Closed})
				command.Connection.Open();
			// SequentialAccess lets GetStream read column 0 as a stream instead of buffering the
			// whole Json value first.
			var reader = command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);
			if (reader.Read())
				return new StreamableDisposible(reader.GetStream(0), reader);
			// No row: the reader is disposed here and null is returned.
			reader.Dispose();
			return null;
	    }

        public async Task<IList<DealerPackageVersionNoJson>> GetVersionsFromDealerPackage(Guid packageId)
        {
			// The same projection as FindByIdNoJson, applied to every version of the package.
			var result = await Dbset().Where(version => version.DealerPackageId == packageId).Select(version =>
					new DealerPackageVersionNoJson(version.Id, version.DealerPackageId, version.Version, version.Description, version.CreationDate, version.ModificationDate))
				.ToListAsync();
			return result;
		}
	}
}
