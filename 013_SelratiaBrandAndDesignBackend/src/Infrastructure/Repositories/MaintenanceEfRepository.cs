/*
 * Runs maintenance and schema inspection against the SQL Server form of the database. It rebuilds
 * indexes, replaces empty JSON PropertyData values, and lists the BdSchema tables, columns and
 * JSON indexes. Each method that touches the database creates its own context through
 * IShortLivingDbContextProvider and disposes it afterwards. The two async methods return at once
 * on SQLite, while the synchronous catalog readers block on context creation. The static builders
 * only return SQL text for export paging, counts and drops, leaving execution to callers.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public class MaintenanceEfRepository : IMaintenanceRepository
{
    private readonly ILogger<MaintenanceEfRepository> logger;
    private readonly IShortLivingDbContextProvider shortLivingDbContextProvider;

    public MaintenanceEfRepository(ILogger<MaintenanceEfRepository> logger, IShortLivingDbContextProvider shortLivingDbContextProvider)
    {
        this.logger = logger;
        this.shortLivingDbContextProvider = shortLivingDbContextProvider;
    }

    public async Task RebuildIndexAsync(CancellationToken ct)
    {
        // https://learn.microsoft.com/en-us/sql/relational-databases/indexes/reorganize-and-rebuild-indexes?view=sql-server-ver16

        var dbType = this.shortLivingDbContextProvider.GetDatabaseType();
        // Index rebuilding uses SQL Server syntax, so SQLite databases are skipped without doing
        // any work.
        if (dbType == DatabaseTypeEnum.SqLite)
        {
            return;
        }

        await using var dbContext = await this.shortLivingDbContextProvider.CreateNewDbContextAsync();
        // The table names come from a second, separate context that GetAllTableNames opens and
        // disposes before the loop starts.
        var allTableNames = this.GetAllTableNames();
        foreach (var tableName in allTableNames)
        {
            if(this.logger.IsEnabled(LogLevel.Debug))
                this.logger.LogDebug("Rebuild index on table '{tableName}'.", tableName);

            // ToString writes the table name into the text, and the raw call runs it with no
            // parameters, because a table name cannot be passed as a SQL parameter.
            var query = GetRebuildIndexQuery($"[{Constants.BdSchema}].[{tableName}]");
            var stringQuery = query.ToString();
            dbContext.Database.SetCommandTimeout(Constants.DbOptimizationSqlExecutionTimeout);
            await dbContext.Database.ExecuteSqlRawAsync(stringQuery, ct);
        }
    }

    public async Task FixNullJsonPropertyDataAsync(CancellationToken ct)
    {
        // ExecuteSqlRawAsync formats the text even without parameters, so the doubled braces reach
        // the server as '{}', an empty JSON object. LIKE '' without wildcards matches only rows
        // whose PropertyData is an empty string.
        const string sqlFixNullPropertyDataForAbstractBrands = "UPDATE [bd].[AbstractBrands] SET [PropertyData] = '{{}}' WHERE [PropertyData] LIKE ''";
        const string sqlFixNullPropertyDataForBrandItems    = "UPDATE [bd].[BrandItems] SET [PropertyData] = '{{}}' WHERE [PropertyData] LIKE ''";

        var dbType = this.shortLivingDbContextProvider.GetDatabaseType();
        if (dbType == DatabaseTypeEnum.SqLite)
        {
            return;
        }

        await using var dbContext = await this.shortLivingDbContextProvider.CreateNewDbContextAsync();

        this.logger.LogDebug("Fixing null-values in JSON PropertyData for table AbstractBrands.");
        await dbContext.Database.ExecuteSqlRawAsync(sqlFixNullPropertyDataForAbstractBrands, ct);

        this.logger.LogDebug("Fixing null-values in JSON PropertyData for table BrandItems.");
        await dbContext.Database.ExecuteSqlRawAsync(sqlFixNullPropertyDataForBrandItems, ct);
    }

    public List<string> GetAllTableNames()
    {
        var fullTableNames = new List<string>();
        // Task.Run moves the async context creation onto the thread pool, and .Result blocks until
        // it finishes, so this synchronous method can wait for it.
        using (var dbContext = Task.Run(() => this.shortLivingDbContextProvider.CreateNewDbContextAsync()).Result)
        {
            using var cmd = dbContext.Database.GetDbConnection().CreateCommand();
            cmd.CommandText = GetTableQuery();
            // A command built from GetDbConnection does not open the connection itself, so the
            // connection is opened through the context before ExecuteReader.
            dbContext.Database.OpenConnection();
            using var result = cmd.ExecuteReader();
            while (result.Read())
            {
                fullTableNames.Add(result.GetString(0));
            }
        }

        return fullTableNames;
    }

    public List<string> GetVirtualColumnIndices(string notFullTableName)
    {
        var query = GetVirtualColumnIndexQuery(notFullTableName);
        var result = this.ExecuteSqlToList(query);
        return result;
    }

    public List<string> GetColumnNames(string notFullTableName) => this.GetColumnNames(notFullTableName, false);
    public List<string> GetVirtualColumnNames(string notFullTableName) => this.GetColumnNames(notFullTableName, true);

    private List<string> GetColumnNames(string notFullTableName, bool virtualColumns)
    {
        var query  = virtualColumns ? GetVirtualColumnNameQuery(notFullTableName) : GetColumnNameQuery(notFullTableName);
        var result = this.ExecuteSqlToList(query);
        return result;
    }

    /// <summary>
    /// Shared reader for catalog queries: it creates a context with the same blocking pattern as
    /// GetAllTableNames and collects column 0 of every row as a string.
    /// </summary>
    private List<string> ExecuteSqlToList(string query)
    {
        var columnNames = new List<string>();
        using (var dbContext = Task.Run(() => this.shortLivingDbContextProvider.CreateNewDbContextAsync()).Result)
        {
            using var cmd = dbContext.Database.GetDbConnection().CreateCommand();
            cmd.CommandText = query;
            dbContext.Database.OpenConnection();
            using var result = cmd.ExecuteReader();
            while (result.Read())
            {
                columnNames.Add(result.GetString(0));
            }

            return columnNames;
        }
    }

    public Dictionary<string, string> GetColumnNamesAndTypes(string notFullTableName)
    {
        var dict = new Dictionary<string, string>();
        using (var dbContext = Task.Run(() => this.shortLivingDbContextProvider.CreateNewDbContextAsync()).Result)
        {
            using var cmd = dbContext.Database.GetDbConnection().CreateCommand();
            cmd.CommandText = GetColumnNameAndTypeQuery(notFullTableName);
            dbContext.Database.OpenConnection();
            using var result = cmd.ExecuteReader();
            while (result.Read())
            {
                string name = result.GetString(0);
                string type = result.GetString(1);
                // Indexer assignment means a repeated column name keeps the last type read instead
                // of throwing.
                dict[name] = type;
            }
        }

        return dict;
    }

    public static string GetSelectAsJsonQuery(string fullTableName, IList<string> columnNames)
    {
        var builder = String.Join(", ", columnNames.Select(i => "[" + i + "]"));
        // For columns "Id" and "Name" and table "[bd].[T]", this yields SELECT [Id], [Name] FROM
        // [bd].[T] FOR JSON AUTO, INCLUDE_NULL_VALUES. fullTableName is inserted verbatim, so it
        // must already be qualified.
        return $"SELECT {builder} FROM {fullTableName} FOR JSON AUTO, INCLUDE_NULL_VALUES";
    }

    public static string GetSelectPagedQuery(string fullTableName, IList<string> columnNames, int skip, int take)
    {
        var builder = String.Join(", ", columnNames.Select(i => "[" + i + "]"));
        // OFFSET and FETCH require an ORDER BY, and ORDER BY (select null) meets that without
        // choosing a column. With skip 100 and take 50, the query returns the 101st to 150th rows
        // in whatever order the server produces.
        return $"SELECT {builder} FROM {fullTableName} Order by(select null) OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY FOR JSON AUTO, INCLUDE_NULL_VALUES";
    }

    public static string GetColumnNameQuery(string tableName)
    {
        // Single quotes in the table name are doubled so the name stays inside the string literal.
        // Columns starting with VIRTUAL_ are excluded here and are selected on their own by
        // GetVirtualColumnNameQuery.
        return $"SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '{Constants.BdSchema}' AND TABLE_NAME = '{tableName?.Replace("'", "''")}' AND COLUMN_NAME NOT LIKE 'VIRTUAL_%'";
    }

    public static string GetVirtualColumnIndexQuery(string tableName)
    {
        // Lists index names ending in _JSON on the named table, finding the table through
        // sys.tables and the schema id of BdSchema.
        return $"SELECT name FROM sys.indexes WHERE object_id IN (SELECT object_id FROM sys.tables WHERE schema_id = (SELECT schema_id from sys.schemas where name = '{Constants.BdSchema}') AND name = '{tableName?.Replace("'", "''")}') AND name like '%_JSON'";
    }

    public static string GetVirtualColumnNameQuery(string tableName)
    {
        return $"SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '{Constants.BdSchema}' AND TABLE_NAME = '{tableName?.Replace("'", "''")}' AND COLUMN_NAME LIKE 'VIRTUAL_%'";
    }

    public static string GetColumnNameAndTypeQuery(string tableName)
    {
        return $"SELECT COLUMN_NAME, DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '{Constants.BdSchema}' AND TABLE_NAME = '{tableName?.Replace("'", "''")}' AND COLUMN_NAME NOT LIKE 'VIRTUAL_%'";
    }

    public static string GetTableQuery()
    {
        return "SELECT TABLE_NAME FROM information_schema.tables WHERE TABLE_SCHEMA = '" + Constants.BdSchema + "' AND TABLE_TYPE = 'BASE TABLE'";
    }

    public static string DropIndexQuery(string indexName, string fullTableName)
    {
        // The names go in verbatim here and in DropColumnQuery, so callers pass them already
        // bracketed where needed.
        return $"DROP INDEX " + indexName + " ON " + fullTableName;
    }

    public static string DropColumnQuery(string columnName, string fullTableName)
    {
        return "ALTER TABLE " + fullTableName + " DROP COLUMN " + columnName;
    }

    private static FormattableString GetRebuildIndexQuery(string tableNameWithSchema)
    {
        // FILLFACTOR 90 leaves about a tenth of each leaf page free after the rebuild, and
        // PAD_INDEX applies the same fill to the intermediate index pages.
        return $"ALTER INDEX ALL ON {tableNameWithSchema} REBUILD WITH (FILLFACTOR = 90, PAD_INDEX=ON)";
    }

    public static string GetTableElementCountQuery(string fullTableName)
    {
        return $"SELECT Count(*) FROM " + fullTableName;
    }
}
