/*
 * Serves illuminant observer rows from the PosDbContext and adds a synchronous read alongside the
 * base repository.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
	public class IlluminantObserverRepository : BaseRepository<IlluminantObserver>, IIlluminantObserverRepository
    {
        public IlluminantObserverRepository(IDbContextProvider<PosDbContext> contextProvider,
			ILogger<IlluminantObserverRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().IlluminantObservers, logger)
		{
		}

        public IList<IlluminantObserver> GetAllSync()
        {
            // ToList runs the query on the calling thread and loads every row of the set with no
            // filter; an empty table gives an empty list.
            var result = Dbset().ToList();
            return result;
        }


    }
}
