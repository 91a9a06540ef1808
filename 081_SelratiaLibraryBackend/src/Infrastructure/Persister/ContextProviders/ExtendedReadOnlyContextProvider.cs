/*
 * Builds an ExtendedReadOnlyContext with the same synchronous connection-string lookup as
 * DbSearchContextProvider. Here there is no try/catch, so a failure propagates without being
 * written to the console.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.ContextProviders;

public class ExtendedReadOnlyContextProvider(IDbConnectionProvider dbConnectionProvider) : IExtendedReadOnlyContextProvider
{
    public ExtendedReadOnlyContext GetExtendedReadOnlyContext()
    {
        // The options are typed for DbSearchContext because the ExtendedReadOnlyContext
        // constructor takes DbContextOptions<DbSearchContext>.
        var builder = new DbContextOptionsBuilder<DbSearchContext>();
        var connectionString = Task.Run(() => dbConnectionProvider.GetConnectionStringAsync()).GetAwaiter().GetResult();
        builder.UseSqlServer(connectionString);
        return new ExtendedReadOnlyContext(builder.Options);
    }
}
