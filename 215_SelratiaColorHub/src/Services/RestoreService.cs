/*
 * Rebuilds the pos schema from a JSON backup stream: existing views and tables are dropped,
 * migrations are replayed up to the backup's last recorded migration, and each table's rows are
 * bulk-inserted with constraint checking turned off. Each top-level JSON object carries one table
 * under a property whose name, up to the first '$', is the table name, and whose value is an array
 * of row objects. RestoreBackup does the whole job in one call. StartPartwiseBackup, any further
 * RestorePartwiseBackup calls and then FinishPartwiseBackup split the same work across several
 * streams. A static set of DealerPackageVersions oids, emptied only by ClearTables, is shared by
 * all those calls so that repeated rows are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.Framework.Collections;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selratia.ColorHub.Services;

public class RestoreService
{
    private readonly IDbContextProvider<PosDbContext> contextProvider;
    private readonly JsonConversionService jsonConversionService;
    private readonly ILogger<RestoreService> logger;
    /// <summary>
    /// Supplies the database's table, view and column metadata that drives dropping, constraint
    /// toggling and column typing.
    /// </summary>
    private readonly MaintenanceService maintenanceService;

    public RestoreService(
        IDbContextProvider<PosDbContext> contextProvider,
        ILogger<RestoreService> logger,
        JsonConversionService jsonConversionService,
        MaintenanceService maintenanceService)
    {
        this.contextProvider = contextProvider;
        this.logger = logger;
        this.jsonConversionService = jsonConversionService;
        this.maintenanceService = maintenanceService;
    }

    public async Task RestoreBackup(Stream inputStream)
    {
        var posDbContext = contextProvider.GetDbContext();
        var serializer = new JsonSerializer();

        // Drops every view and table before reading, so the later migration rebuilds the schema
        // from nothing.
        await ClearTables();

        // Tables read before the migrations-history table are held in allBackupTables, because no
        // schema exists to insert into until that table triggers the migration.
        var containsMigrationsHistory = false;
        var allBackupTables = new List<TableData>();

        try
        {
            try
            {
                // Disposing the StreamReader also disposes inputStream, so the caller's stream
                // cannot be reused afterwards.
                using var reader = new StreamReader(inputStream);
                using var jsonReader = new JsonTextReader(reader);
                // A default token never signals, so the read loop runs until the stream ends or an
                // exception is thrown.
                var cancelationToken = new CancellationToken();

                while (await jsonReader.ReadAsync(cancelationToken))
                {
                    // Only StartObject tokens are handled, and Deserialize consumes the whole
                    // object, so the loop sees one table per top-level object.
                    if (jsonReader.TokenType != JsonToken.StartObject) continue;
                    var jsonObject = serializer.Deserialize<JObject>(jsonReader);
                    var rawTableName = jsonObject?.Properties().FirstOrDefault();
                    if (rawTableName == null) continue;

                    // For example, "Colors$x" gives "Colors". A name with no '$' makes IndexOf
                    // return -1, so Substring throws and the catch below logs and rethrows.
                    var tableName = rawTableName.Name.Substring(0, rawTableName.Name.IndexOf('$'));

                    var tableData = ReadTableData(rawTableName, tableName);
                    if (tableData == null) continue;

                    if (tableName.ToLower().Contains("migrationshistory"))
                    {
                        containsMigrationsHistory = true;
                        // Task to apply all migrations only once
                        var lastMigration = tableData.TableRowsJArray.LastOrDefault()?["MigrationId"]?.ToString();
                        // If the rows carry no MigrationId, lastMigration is null and EF migrates
                        // to the latest migration instead of a specific one.
                        await posDbContext.GetService<IMigrator>().MigrateAsync(lastMigration);

                        // Constraints are turned off before any insert, so tables can be loaded in
                        // file order whatever their foreign keys.
                        await DisableConstraints();

                        foreach (var table in allBackupTables)
                            await RestoreTableData(posDbContext, table);
                    }
                    else if (containsMigrationsHistory)
                    {
                        // After the migration has run, tables are inserted as soon as they are
                        // read instead of being buffered.
                        await RestoreTableData(posDbContext, tableData);
                    }
                    else
                    {
                        allBackupTables.Add(tableData);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception goes both to the console and to the logger, and the bare throw
                // keeps its original stack trace.
                Console.WriteLine(e);
                logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }
        finally
        {
            // This runs even when reading or inserting fails, so constraints are re-enabled and
            // the schema is brought to the latest migration in every case.
            await EnableConstraints();
            await posDbContext.Database.MigrateAsync(); //ensure latest migrations
        }
    }

    private TableData ReadTableData(JProperty table, string tableName)
    {
        // Re-parses the property value as an array, and an empty table yields null so that callers
        // skip it.
        var tableRowsJArray = JArray.Parse(table.Value.ToString());
        if (tableRowsJArray.Count <= 0) return null;

        var columnNames = ReadColumnNames(tableRowsJArray);
        // Columns that the database lacks keep an empty type string rather than being dropped from
        // the column list.
        var columnsOnDb = maintenanceService.GetColumnNamesAndTypes(tableName);
        var columnsForBackup = columnNames
            .Select(columnName => 
                new TableData.TableColumn(columnName, columnsOnDb.TryGetValue(columnName, out var t) ? t : ""))
            .ToList();

        if (columnNames.Count <= 0 || tableRowsJArray.Count <= 0) return null;

        return new TableData(tableName, columnsForBackup, tableRowsJArray, jsonConversionService);
    }

    private async Task RestoreTableData(PosDbContext posDbContext, TableData table)
    {
        // Each entry is one row's SQL value text, built by TableData.
        var sqlStringValues = table.ValuesAsSqlString();

        // Only tables in LargeTables get the longer timeout, and it stays set on this context for
        // later commands.
        AdjustTimeOut(posDbContext, table.Name);

        // SQL doesn't allow more than 1000 rows per one insert call
        var chunksArray = sqlStringValues.SplitInChunks(500);
        // For example, 1,200 rows become three INSERT statements of 500, 500 and 200 rows.
        foreach (var chunk in chunksArray)
        {
            // Tables other than DealerPackageVersions insert each chunk unchanged.
            IEnumerable<string> rows = chunk;
            if (table.Name == "DealerPackageVersions")
            {
                var keptRows = new List<string>();
                foreach (var chunkAsStr in chunk)
                {
                    // Substring takes oidEndIndex characters, starting just after the row's first
                    // single quote, as the row's oid key.
                    var oidStartIndex = chunkAsStr.IndexOf("'", StringComparison.InvariantCulture) + 1;
                    var oidEndIndex = chunkAsStr.IndexOf("'", oidStartIndex + 1, StringComparison.InvariantCulture) - 2;
                    var oid = chunkAsStr.Substring(oidStartIndex, oidEndIndex);
                    if (!AddDealerPackageVersionOid(oid)) continue; // Skip rows with existing PackageVersionOid, as it's absurd to have the same product on the same version.
                    keptRows.Add(chunkAsStr);
                }
                // A chunk whose rows were all duplicates is skipped, since an INSERT with an empty
                // VALUES list is invalid SQL.
                if (keptRows.Count == 0) continue;
                rows = keptRows;
            }
            // Column names come from the backup file, not the EF model, and their order must match
            // the value order in each row string.
            var insertStatement =
                $"INSERT INTO [pos].{QuoteIdentifier(table.Name)} ({string.Join(',', table.Columns.Select(i => QuoteIdentifier(i.ColumnName)))}) " +
                "VALUES " + string.Join(',', rows);

            await posDbContext.Database.ExecuteSqlRawAsync(insertStatement);
        }
    }

    private static string QuoteIdentifier(string name)
    {
        // Doubles any closing bracket so the name stays a single identifier; for example "a]b"
        // becomes "[a]]b]", and null becomes "[]".
        return "[" + (name ?? "").Replace("]", "]]") + "]";
    }

    /// <summary>
    /// ClearTables drops the tables listed here first, in this order, and then drops any remaining
    /// tables. The migrations history table comes first, so the next migration starts from an empty
    /// history.
    /// </summary>
    private static readonly List<string> DeletionOrder =
        new()
        {
            "__MyMigrationsHistory",
            "ColorCoordinates",
            "ColorProperty",
            "Colors",
            "BrandItemShades",
            "BrandItemMeasurementPoints",
            "BrandItemImages",
            "BrandCustomProperties",
            "BrandItemCustomProperties",
            "ShadeCustomProperties",
            "ShadeTolerances",
            "Shades",
            "CanComponent",
            "ProductIngredient",
            "Ingredients",
            "Cans",
            "Products",
            "BrandItems",
            "Brands",
            "Collection",
            "RecipeColorCoordinates",
            "RecipeProperty",
            "RecipeComponent",
            "Recipes",
            "DealerPackage",
            "DefaultVersions",
            "DealerPackageVersions",
            "DealerPackageShadePropertyType",
            "ShadeAliases",
            "ShadePropertyTypes"
        };

    /// <summary>
    /// Tables whose inserts get a command timeout 100 times longer than normal.
    /// </summary>
    private static readonly HashSet<string> LargeTables = new HashSet<string>()
    {
        "DealerPackageVersions"
    };

    /// <summary>
    /// Static, so it is shared by every RestoreService instance and lasts across partwise calls
    /// until ClearTables empties it.
    /// </summary>
    private static readonly HashSet<string> DealerPackageVersionOids = new HashSet<string>();

    private static bool AddDealerPackageVersionOid(string oid)
    {
        // Locked because the set is static and HashSet is not thread-safe. Add returns false for
        // an oid already present, which tells the caller to skip that row.
        lock (DealerPackageVersionOids)
        {
            return DealerPackageVersionOids.Add(oid);
        }
    }
    
    private static void AdjustTimeOut(PosDbContext posDbContext, string tableName)
    {
        if (!LargeTables.Contains(tableName)) return;
        
        // A context with no timeout set is treated as 30 seconds, so the result here is 3,000
        // seconds.
        var currentTimeOut = posDbContext.Database.GetCommandTimeout() ?? 30;
        currentTimeOut *= 100;
        posDbContext.Database.SetCommandTimeout(currentTimeOut);
    }

    private static IList<string> ReadColumnNames(JArray tableRowsJArray)
    {
        // The source system has this weird issue of EntityFrameworkCoreModel containing rows only for a subset of tables in DB,
        // meaning we can not base our scripts off of that file. Also, other tables, like employees, entities, items,
        // will have a lot of missing columns, which in their turn also makes impossible to use columns declared in
        // DB context to generate insert scripts. As a result, we MUST rely on column names as declared in backup file.

        return (tableRowsJArray.First as JObject)?.Properties().Select(p => p.Name).ToList() ?? (IList<string>)Array.Empty<string>();
    }

    /// <summary>
    /// Runs against every table the database currently has, so it must follow the migration that
    /// created them.
    /// </summary>
    private async Task DisableConstraints()
    {
        var dbContext = contextProvider.GetDbContext();
        var tableNames = maintenanceService.GetAllTableNames();

        foreach (var tableName in tableNames)
        {
            await dbContext.Database.ExecuteSqlRawAsync(
                $"ALTER TABLE [pos].[{tableName}] NOCHECK CONSTRAINT ALL");
        }
    }

    /// <summary>
    /// Re-enables constraints without revalidating rows that were inserted while checking was off.
    /// </summary>
    private async Task EnableConstraints()
    {
        var dbContext = contextProvider.GetDbContext();
        var tableNames = maintenanceService.GetAllTableNames();

        foreach (var tableName in tableNames)
        {
            await dbContext.Database.ExecuteSqlRawAsync(
                $"ALTER TABLE [pos].[{tableName}] CHECK CONSTRAINT ALL");
        }
    }

    public async Task ClearTables()
    {
        var dbContext = contextProvider.GetDbContext();

        // Resets oid de-duplication at the start of each full or partwise restore.
        lock (DealerPackageVersionOids)
        {
            DealerPackageVersionOids.Clear();
        }

        // These two views are dropped first, in this order; every other view is then dropped in
        // any order.
        var viewDeletionOrder = new[] { "RecipesPerShadesInCollections", "RecipeAliasesPerCollectionAliases" };
        var allViews = new HashSet<string>(maintenanceService.GetAllViewNames());

        foreach (var viewName in viewDeletionOrder)
        {
            if (allViews.Contains(viewName))
                await dbContext.Database.ExecuteSqlRawAsync($"DROP VIEW IF EXISTS [pos].[{viewName}]");
        }

        var extraViews = allViews.Where(i => !viewDeletionOrder.Contains(i)).ToArray();
        foreach (var view in extraViews)
        {
            await dbContext.Database.ExecuteSqlRawAsync($"DROP VIEW IF EXISTS [pos].[{view}]");
        }

        var tableNames = maintenanceService.GetAllTableNames();
        foreach (var tableName in DeletionOrder)
        {
            // Only tables that exist are dropped, because a plain DROP TABLE fails on a missing
            // table.
            if (tableNames.Contains(tableName))
                await dbContext.Database.ExecuteSqlRawAsync(
                    $"DROP TABLE [pos].[{tableName}]");
        }

        // Any tables not named in DeletionOrder are dropped after the listed ones.
        var extraTables = tableNames.Where(x => !DeletionOrder.Contains(x)).ToList();
        foreach (var tableName in extraTables)
        {
            await dbContext.Database.ExecuteSqlRawAsync(
                $"DROP TABLE [pos].[{tableName}]");
        }
    }
    
    /// <summary>
    /// Processes one part of a backup and inserts each table as soon as it is read, with no
    /// buffering. Whichever part contains the migrations-history table must come before parts
    /// holding other tables, since those parts need the migrated schema.
    /// </summary>
    public async Task RestorePartwiseBackup(Stream inputStream)
    {
        var posDbContext = contextProvider.GetDbContext();
        var serializer = new JsonSerializer();

        try
        {
            using var reader = new StreamReader(inputStream);
            using var jsonReader = new JsonTextReader(reader);
            var cancelationToken = new CancellationToken();

            while (await jsonReader.ReadAsync(cancelationToken))
            {
                if (jsonReader.TokenType != JsonToken.StartObject) continue;
                var jsonObject = serializer.Deserialize<JObject>(jsonReader);
                var rawTableName = jsonObject?.Properties().FirstOrDefault();
                if (rawTableName == null) continue;

                var tableName = rawTableName.Name.Substring(0, rawTableName.Name.IndexOf('$'));

                var tableData = ReadTableData(rawTableName, tableName);
                if (tableData == null) continue;

                // When the migrations-history table is reached here, the history rows themselves
                // are not inserted.
                if (tableName.ToLower().Contains("migrationshistory"))
                {
                    // Task to apply all migrations only once
                    var lastMigration = tableData.TableRowsJArray.LastOrDefault()?["MigrationId"]?.ToString();
                    await posDbContext.GetService<IMigrator>().MigrateAsync(lastMigration);
                    await DisableConstraints();
                }
                else
                {
                    await RestoreTableData(posDbContext, tableData);
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            logger.LogError(e, "{Message}", e.Message);
            throw;
        }
    }

    public async Task StartPartwiseBackup(Stream inputStream)
    {
        // Constraints stay disabled after this returns; FinishPartwiseBackup has to be called to
        // restore them.
        await ClearTables();
        await RestorePartwiseBackup(inputStream);
    }

    public async Task FinishPartwiseBackup()
    {
        // Closes a partwise restore by re-enabling constraints and then applying any migrations
        // newer than the backup.
        var posDbContext = contextProvider.GetDbContext();
        await EnableConstraints();
        await posDbContext.Database.MigrateAsync();
    }
}
