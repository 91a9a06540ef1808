/*
 * Creates a new SQL Server-backed CustomPropertiesDbContext on each call, fetching the connection
 * string again from the injected provider every time.
 */
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Context;

public class DbContextProvider : IDbContextProvider
{
    private readonly IConnectionStringProvider cs;

    public DbContextProvider(IConnectionStringProvider connectionStringProvider)
    {
        this.cs = connectionStringProvider;
    }

    public async Task<CustomPropertiesDbContext> CreateAsync(CancellationToken ct = default)
    {
        var connectionString = await cs.GetConnectionStringAsync(ct);
        // Stops before any options are built, so a null, empty or whitespace connection string
        // never reaches UseSqlServer; null raises ArgumentNullException and blank text raises
        // ArgumentException.
        ArgumentException.ThrowIfNullOrWhiteSpace(connectionString);

        var options = new DbContextOptionsBuilder<CustomPropertiesDbContext>()
            .UseSqlServer(connectionString)
            .Options;

        return new CustomPropertiesDbContext(options);
    }
}
