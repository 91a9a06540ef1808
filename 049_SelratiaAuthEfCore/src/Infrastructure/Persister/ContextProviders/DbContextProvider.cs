/*
 * Builds a new SQL Server user context on each call. The provider keeps no reference to what it
 * returns, so disposing the context falls to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;

public class DbContextProvider : IDbContextProvider
{
    private readonly IDbConnectionProvider dbConnectionProvider;

    public DbContextProvider(IDbConnectionProvider dbConnectionProvider)
    {
        this.dbConnectionProvider = dbConnectionProvider;
    }

    public async Task<SelratiaUserDbContext> CreateColibriUserContextAsync(CancellationToken ct = default)
    {
        var dbContextOptionsBuilder = new DbContextOptionsBuilder<SelratiaUserDbContext>();
        // The connection string is fetched per call, so a changed value applies from the next
        // context on.
        var sqlConnectionString = await dbConnectionProvider.GetConnectionStringAsync(ct);
        dbContextOptionsBuilder.UseSqlServer(sqlConnectionString);
        return new SelratiaUserDbContext(dbContextOptionsBuilder.Options);
    }
}
