/*
 * Reads Can entities through the shared base repository, which is handed a delegate that fetches
 * the Cans set from the provider's context. Every query here eager-loads Components, so the cans
 * it returns carry their components.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class CanRepository : BaseSourceIdRepository<Can>, ICanRepository
{
    public CanRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<BaseRepository<Can>> logger) : base(contextProvider, () => contextProvider.GetDbContext().Cans, logger)
    {
    }

    public override async Task<Can> FindById(Guid id)
    {
        return await Dbset()
            .Include(can => can.Components)
            .Where(can => can.Id == id)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Contains on the id sequence becomes an IN filter in the SQL query. An empty sequence yields
    /// an empty list, and ids with no match are simply absent.
    /// </summary>
    public override async Task<IList<Can>> FindByIds(IEnumerable<Guid> ids)
    {
        return await Dbset()
            .Include(can => can.Components)
            .Where(can => ids.Contains(can.Id))
            .ToListAsync();
    }

    public async Task<List<Can>> GetAll()
    {
        return await Dbset()
            .Include(can => can.Components)
            .ToListAsync();
    }
}
