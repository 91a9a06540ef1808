/*
 * Creates a SQL Server SpecifyDbContext per request, looking up the connection string from the
 * injected provider on every call.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Specify.Infrastructure.Persistence.Contexts.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Specify.Infrastructure.Persistence.Contexts;

public class SpecifyDbContextProvider : IDbContextProvider<SpecifyDbContext>
{
    private readonly IDbConnectionProvider connectionStringProvider;

    public SpecifyDbContextProvider(IDbConnectionProvider connectionStringProvider)
    {
        this.connectionStringProvider = connectionStringProvider;
    }

    public SpecifyDbContext GetDbContext()
    {
        // Task.Run moves the async lookup onto the thread pool, so blocking here does not wait on
        // the caller's synchronization context.
        var connectionString = Task.Run(() => connectionStringProvider.GetConnectionStringAsync()).GetAwaiter().GetResult();
        Check.NullCheck(connectionString, nameof(connectionString), nameof(GetDbContext));

        // Nothing here keeps or disposes the new context, so the caller owns it.
        var optionsBuilder = new DbContextOptionsBuilder<SpecifyDbContext>().UseSqlServer(connectionString);
        return new SpecifyDbContext(optionsBuilder.Options);
    }
}
