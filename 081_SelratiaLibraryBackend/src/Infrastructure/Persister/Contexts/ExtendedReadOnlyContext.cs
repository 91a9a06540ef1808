/*
 * A DbSearchContext subclass whose model setup defers entirely to the base context's model
 * configuration.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Contexts;

public class ExtendedReadOnlyContext(DbContextOptions<DbSearchContext> options) : DbSearchContext(options)
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
    }
}
