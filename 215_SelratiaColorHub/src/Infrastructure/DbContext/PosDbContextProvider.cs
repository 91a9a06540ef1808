/*
 * Creates one PosDbContext per provider on first request, connected to SQL Server with the
 * connection string looked up for the current platform, and disposes that context when the
 * provider is disposed.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class PosDbContextProvider : IDbContextProvider<PosDbContext>, IDisposable, IAsyncDisposable
{
  private readonly IConnectionStringProvider connectionStringProvider;
  private readonly IColibriPlatformProvider platformProvider;
  private PosDbContext? dbContext;

  public PosDbContextProvider(
    IConnectionStringProvider connectionStringProvider,
    IColibriPlatformProvider platformProvider)
  {
    this.connectionStringProvider = connectionStringProvider;
    this.platformProvider = platformProvider;
  }

  public PosDbContext GetDbContext()
  {
    return SqlServerPosDbContext();
  }

  private PosDbContext SqlServerPosDbContext()
  {
    // Later calls return the cached context, so the platform id and connection string are read
    // only once per provider.
    if (dbContext != null) return dbContext;
    var platformId = platformProvider.GetPlatformId();
    // Blocks the calling thread until the lookup finishes; a failure surfaces as an
    // AggregateException from Result.
    var connectionString = Task.Run(() => connectionStringProvider.GetPosConnectionString(platformId)).Result;
    var optionsBuilder = new DbContextOptionsBuilder<PosDbContext>()
      .UseSqlServer(connectionString, x => x.MigrationsHistoryTable("__MyMigrationsHistory", "pos"));

    var options = optionsBuilder.Options;
    dbContext = new PosDbContext(options);
    return dbContext;
  }

  public void Dispose()
  {
    dbContext?.Dispose();
  }

  public async ValueTask DisposeAsync()
  {
    if (dbContext != null)
      await dbContext.DisposeAsync();
  }
}
