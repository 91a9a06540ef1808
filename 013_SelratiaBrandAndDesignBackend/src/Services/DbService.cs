using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Services;

/// <summary>
/// Removes the module's views and then every table, for maintenance resets.
/// </summary>
public class DbService
{
    /// <summary>
    /// Listed tables are dropped first, in this order. Any other table that exists is dropped
    /// afterwards, in the order the repository returns it.
    /// </summary>
    private static readonly List<string> DeletionOrder = new List<string>
    {
        "__MyMigrationsHistory",
        "Brands",
        "BrandItemImages",
        "BrandItems",
        "StandardPoints"
    };

    private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;
    private readonly IMaintenanceRepository maintenanceRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="DbService"/> class.
    /// </summary>
    /// <param name="contextProvider">DbContext provider.</param>
    /// <param name="maintenanceRepository">Maintenance Repository.</param>
    public DbService(
        IDbContextProvider<BrandAndDesignDbContext> contextProvider,
        IMaintenanceRepository maintenanceRepository)
    {
        this.contextProvider = contextProvider;
        this.maintenanceRepository = maintenanceRepository;
    }

    public async Task ClearTablesAsync(CancellationToken ct = default)
    {
        var dbContext = contextProvider.GetDbContext();
        // The timeout is raised before the drops, since dropping large tables can take longer than
        // the default command timeout.
        dbContext.Database.SetCommandTimeout(Constants.DefaultSqlExecutionTimeout);
        var databaseType = contextProvider.DatabaseType();

        // Drop view first
        await DropViewAsync(databaseType, dbContext, ct);

        // Handle tables
        var existingTableNames = maintenanceRepository.GetAllTableNames();
        foreach (var deletionItem in DeletionOrder)
        {
            if (existingTableNames.Contains(deletionItem))
            {
                // The name comes only from the fixed list above, and only tables the repository
                // reports as existing are dropped, so plain DROP TABLE is used here.
                await dbContext.Database.ExecuteSqlRawAsync($"DROP TABLE [{Constants.BdSchema}].[{deletionItem}]", ct);
            }
        }

        // Dropping these unlisted tables picks up tables added later without updating
        // DeletionOrder.
        var notMatched = existingTableNames.Where(x => !DeletionOrder.Contains(x)).ToList();
        foreach (var item in notMatched)
        {
            await dbContext.Database.ExecuteSqlRawAsync($"DROP TABLE [{Constants.BdSchema}].[{item}]", ct);
        }
    }

    /// <summary>
    /// Drop the universal search and sub-brand views.
    /// </summary>
    /// <param name="databaseType">Database type to know which SP option to use.</param>
    /// <param name="dbContext">The Dbcontext to connect to.</param>
    /// <param name="ct">The Cancellation token.</param>
    /// <returns>It does not produce any value.</returns>
    private static async Task DropViewAsync(DatabaseTypeEnum databaseType, BrandAndDesignDbContext dbContext, CancellationToken ct = default)
    {
        var views = new[] { Constants.UniversalSearchViewName, Constants.SubBrandAndParentViewName };
        dbContext.Database.SetCommandTimeout(Constants.DefaultSqlExecutionTimeout);

        foreach (var view in views)
        {
            var unisearchDropCreateProcedureQuery = DropViewQuery(databaseType, view);
            await dbContext.Database.ExecuteSqlRawAsync(unisearchDropCreateProcedureQuery, ct);
        }
    }

    /// <summary>
    /// Builds the Drop procedure query for the database type.
    /// </summary>
    /// <param name="databaseType">The database type to build the query.</param>
    /// <param name="view">The view name.</param>
    /// <returns>The query.</returns>
    public static string DropViewQuery(DatabaseTypeEnum databaseType, string view)
    {
        // On SQL Server, IF EXISTS makes the drop a no-op when the view is missing. Other
        // databases get a bare DROP VIEW without the schema, which fails when the view is missing.
        return databaseType switch
        {
            DatabaseTypeEnum.MsSql => $"DROP VIEW IF EXISTS [{Constants.BdSchema}].[{view}]",
            _ => $"DROP VIEW {view}"
        };
    }

    /// <summary>
    /// Builds the Drop table query for the database type.
    /// </summary>
    /// <param name="databaseType">The database type to build the query.</param>
    /// <param name="table">The table name.</param>
    /// <returns>The query.</returns>
    public static string DropTableQuery(DatabaseTypeEnum databaseType, string table)
    {
        return databaseType switch
        {
            DatabaseTypeEnum.MsSql => $"DROP TABLE IF EXISTS [{Constants.BdSchema}].[{table}]",
            _ => $"DROP TABLE {table}"
        };
    }
}
