/*
 * Extends the generic repository with a lookup of entities by their source id rather than their
 * own id.
 */
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public abstract class BaseSourceIdRepository<T>(
    IDbContextProvider<PosDbContext> contextProvider,
    Func<DbSet<T>> dbSet,
    ILogger<BaseRepository<T>> logger) : BaseRepository<T>(contextProvider, dbSet, logger),
    IBaseSourceIdRepository<T> where T : DomainObjectWithSourceId
{
    public async Task<IList<T>> GetEntitiesBySourceId(ICollection<Guid> sourceIds)
    {
        // The ids are matched inside the database query, and ids with no matching row are simply
        // absent from the result.
        var result = await Dbset().Where(entity => sourceIds.Contains(entity.SourceId)).ToListAsync();

        return result;
    }
}
