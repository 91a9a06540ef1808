/*
 * Creates one EvaluationDbContext lazily and keeps it for the provider's lifetime. The first
 * GetDbContext call fetches the connection string from the settings service, logs it with
 * credentials masked, and builds SQL Server options that match the design-time factory. Later
 * calls return the same instance. Disposing the provider disposes that context, so callers must
 * not dispose it themselves.
 */
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selvera.Evaluation.Infrastructure.DbContext.Providers;

/// <summary>
/// DbContextProvider using <see cref="ISettingsServiceProvider"/> to get ConnectionString for Context.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class DbContextProvider : IDbContextProvider<EvaluationDbContext>, IDisposable, IAsyncDisposable
{
    private readonly ISettingsServiceProvider _settingsServiceProvider;
    private readonly IUserGroupScope _userGroupScope;
    private readonly ILogger<DbContextProvider> _logger;

    /// <summary>
    /// Null until the first GetDbContext call, then reused by every later call and released in
    /// Dispose or DisposeAsync.
    /// </summary>
    private EvaluationDbContext? _dbContext;

    public DbContextProvider(
        ISettingsServiceProvider settingsServiceProvider,
        IUserGroupScope userGroupScope,
        ILogger<DbContextProvider> logger)
    {
        _settingsServiceProvider = settingsServiceProvider;
        _userGroupScope = userGroupScope;
        _logger = logger;
    }

    public EvaluationDbContext GetDbContext()
    {
        if (_dbContext is not null)
        {
            return _dbContext;
        }

        // Runs the lookup on a thread-pool thread and blocks until it finishes, because
        // GetDbContext is synchronous.
        var connectionString = Task.Run(() => _settingsServiceProvider.GetConnectionString()).GetAwaiter().GetResult();
        
        // The builder replaces Password and UserID with asterisks, so only those two parts are
        // hidden in the log.
        _logger.LogDebug("Creating EvaluationDbContext with connection string: {ConnectionString}.",
            new SqlConnectionStringBuilder(connectionString) { Password = "****", UserID = "****" }.ConnectionString);

        DbContextOptions<EvaluationDbContext> options = new DbContextOptionsBuilder<EvaluationDbContext>()
            .UseSqlServer(connectionString, sqlOptions =>
            {
                sqlOptions.MigrationsHistoryTable("__MigrationsHistory", "eval");
            })
            .EnableThreadSafetyChecks()
            .Options;

        _dbContext = new EvaluationDbContext(options, _userGroupScope);
        return _dbContext;
    }

    /// <summary>
    /// Does nothing if GetDbContext was never called.
    /// </summary>
    public void Dispose()
    {
        _dbContext?.Dispose();
        GC.SuppressFinalize(this);
    }

    public async ValueTask DisposeAsync()
    {
        if (_dbContext is not null)
        {
            await _dbContext.DisposeAsync();
        }

        GC.SuppressFinalize(this);
    }
}
