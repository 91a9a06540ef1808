/*
 * Runs ADO.NET commands on the connection of the PosDbContext from the context provider. It lists
 * base tables and views in the pos schema and the columns of a named table with their data types,
 * all read from information_schema. It also rebuilds every index on each pos base table. The reads
 * use a command and a data reader; the rebuilds go through EF Core's ExecuteSqlRawAsync one table
 * at a time.
 */
using Microsoft.Extensions.Logging;
using System.Data.Common;
using Selratia.ColorHub.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Services;

public class MaintenanceService
{
    private readonly IDbContextProvider<PosDbContext> contextProvider;
    private readonly ILogger<MaintenanceService> logger;

    public MaintenanceService(
        ILogger<MaintenanceService> logger,
        IDbContextProvider<PosDbContext> contextProvider)
    {
        this.logger = logger;
        this.contextProvider = contextProvider;
    }

    public Dictionary<string, string> GetColumnNamesAndTypes(string notFullTableName)
    {
        // Keyed by column name. The query filters on table name only, so if tables with the same
        // name exist in several schemas their columns merge here, and later rows overwrite earlier
        // ones.
        Dictionary<string, string> d = [];
        var db = contextProvider.GetDbContext().Database;

        using var command = db.GetDbConnection().CreateCommand();
        command.CommandText = GetColumnNameAndTypeQuery();
        var tableNameParameter = command.CreateParameter();
        tableNameParameter.ParameterName = "@tableName";
        // A null name is sent as DBNull. Under standard null comparison the equality filter
        // matches no rows, so the dictionary comes back empty.
        tableNameParameter.Value = (object?)notFullTableName ?? DBNull.Value;
        command.Parameters.Add(tableNameParameter);

        db.OpenConnection();
        using var result = command.ExecuteReader();
        while (result.Read())
        {
            // Column 0 is the column name and column 1 is its data type, such as nvarchar or
            // datetime2.
            var name = result.GetString(0);
            var type = result.GetString(1);
            d[name] = type;
        }

        return d;
    }

    public List<string> GetAllTableNames()
    {
        return GetSingleStringItems(GetTableQuery());
    }

    public List<string> GetAllViewNames()
    {
        return GetSingleStringItems(GetViewQuery());
    }

    private List<string> GetSingleStringItems(string commandCommandText)
    {
        List<string> tableNames = [];
        var db = contextProvider.GetDbContext().Database;

        using var command = db.GetDbConnection().CreateCommand();
        command.CommandText = commandCommandText;
        db.SetCommandTimeout(TimeSpan.FromMinutes(5));

        db.OpenConnection();
        using var result = command.ExecuteReader();
        while (result.Read())
        {
            tableNames.Add(result.GetString(0));
        }

        return tableNames;
    }

    public async Task OptimizeDatabaseAsync(CancellationToken ct)
    {
        await RebuildIndexAsync(ct);
    }

    private async Task RebuildIndexAsync(CancellationToken ct)
    {
        var db = contextProvider.GetDbContext().Database;
        // The table list is read once, and then the tables are rebuilt one after another, with the
        // cancellation token passed to each statement.
        var tableNames = GetAllTableNames();
        foreach (var tableName in tableNames)
        {
            logger.LogDebug("Rebuild index on table '{0}'.", tableName);
            // The query returns bare names from the pos schema, so the schema is added back and
            // both parts are bracketed.
            var tableNameWithSchema = $"[pos].[{tableName}]";
            // ToString formats the FormattableString, so the table name ends up in the raw SQL
            // text rather than in a parameter.
            var ss = GetRebuildIndexQuery(tableNameWithSchema).ToString();
            await db.ExecuteSqlRawAsync(ss, ct);
        }
    }

    private static string GetTableQuery()
    {
        return "SELECT TABLE_NAME FROM information_schema.tables where TABLE_SCHEMA = 'pos' " +
               " AND TABLE_TYPE = 'BASE TABLE' ";
    }

    private static string GetViewQuery()
    {
        return "SELECT TABLE_NAME FROM information_schema.tables where TABLE_SCHEMA = 'pos' " +
               " AND TABLE_TYPE = 'VIEW' ";
    }

    private static FormattableString GetRebuildIndexQuery(string tableNameWithSchema)
    {
        // FILLFACTOR 90 leaves about 10% free space on leaf pages, and PAD_INDEX=ON applies the
        // same fill to intermediate index pages.
        return (FormattableString)
            $"ALTER INDEX ALL ON {tableNameWithSchema} REBUILD WITH (FILLFACTOR = 90, PAD_INDEX=ON)";
    }

    private static string GetColumnNameAndTypeQuery()
    {
        return "SELECT COLUMN_NAME, DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_NAME = @tableName";
    }
}
