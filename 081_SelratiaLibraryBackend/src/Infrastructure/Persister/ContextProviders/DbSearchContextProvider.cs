/*
 * Creates a SQL Server DbSearchContext on demand, using a connection string fetched from the auth
 * layer's IDbConnectionProvider. Any failure is written to the console and rethrown.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.ContextProviders;

public class DbSearchContextProvider(IDbConnectionProvider dbConnectionProvider) : IDbSearchContextProvider
{
    public DbSearchContext CreateDbSearchContext()
    {
        try
        {
            var builder = new DbContextOptionsBuilder<DbSearchContext>();
            // This blocks until the asynchronous lookup completes. Starting it with Task.Run keeps
            // its continuations off the caller's synchronization context.
            var connectionString = Task.Run(() => dbConnectionProvider.GetConnectionStringAsync()).GetAwaiter().GetResult();
            builder.UseSqlServer(connectionString);
            return new DbSearchContext(builder.Options);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // A bare throw rethrows the original exception with its stack trace intact.
            throw;
        }
    }
}
