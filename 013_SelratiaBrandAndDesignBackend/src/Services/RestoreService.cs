using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.Framework.Collections;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selratia.BrandAndDesign.Backend.Services;

public class RestoreService
{
    private readonly ILogger<RestoreService> logger;
    private readonly JsonConversionService jsonConversionService;
    private readonly IMaintenanceRepository maintenanceRepository;
    private readonly DbService dbService;
    private readonly IShortLivingDbContextProvider shortLivingDbContextProvider;
    private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);

    public RestoreService(
        ILogger<RestoreService> logger,
        JsonConversionService jsonConversionService,
        IMaintenanceRepository maintenanceRepository,
        DbService dbService,
        IShortLivingDbContextProvider shortLivingDbContextProvider)
    {
        this.logger = logger;
        this.jsonConversionService = jsonConversionService;
        this.maintenanceRepository = maintenanceRepository;
        this.dbService = dbService;
        this.shortLivingDbContextProvider = shortLivingDbContextProvider;
    }
    
    public async Task RestoreBackupAsync(Stream inputStream, CancellationToken ct = default)
    {
        using var dbContext = await shortLivingDbContextProvider.CreateNewDbContextAsync();
        var jsonSerializer = new JsonSerializer();

        await dbService.ClearTablesAsync(ct);
        
        // Wait for other backup/restore excution to complete by acquiring a lock for the semaphore
        await SemaphoreSlim.WaitAsync(ct);

        try
        {
            var tablesWithData = new List<TableData>();
            using var streamReader = new StreamReader(inputStream);
            using var jsonReader = new JsonTextReader(streamReader);

            var migrationNew = false;

            while (await jsonReader.ReadAsync(ct))
            {
                if (jsonReader.TokenType != JsonToken.StartObject)
                {
                    continue;
                }

                var tableJObject = jsonSerializer.Deserialize<JObject>(jsonReader);
                var table = tableJObject?.Properties().FirstOrDefault();

                if (table == null)
                {
                    continue;
                }

                var tableName = table.Name.Substring(0, table.Name.IndexOf('$'));
                var tableData = ReadTableData(table, tableName);
                
                if (tableName.ToLower().Contains("migrationshistory"))
                {
                    migrationNew = true;

                    var lastMigrationName = tableData?.TableRowsJArray.LastOrDefault()?["MigrationId"]
                        ?.ToString();

                    await dbContext.GetService<IMigrator>()
                        .MigrateAsync(lastMigrationName, ct);

                    await DisableConstraintsAsync(ct);

                    foreach (var collectedTableData in tablesWithData)
                    {
                        await RestoreTableDataAsync(dbContext, collectedTableData, ct);
                    }
                }
                else if (migrationNew)
                {
                    await RestoreTableDataAsync(dbContext, tableData, ct);
                }
                else
                {
                    tablesWithData.Add(tableData);
                }
            }
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Restore backup failed.");
            throw;
        }
        finally
        {
            await EnableConstraintsAsync(CancellationToken.None);
            await dbContext.Database.MigrateAsync(CancellationToken.None);

            SemaphoreSlim.Release();
        }
    }

    public async Task StartPartWiseBackup(Stream inputStream, CancellationToken ct = default)
    {
        await dbService.ClearTablesAsync(ct);
        await RestorePartWiseBackup(inputStream, ct);
    }

    public async Task FinishPartWiseBackup(CancellationToken ct = default)
    {
        using var dbContext = await shortLivingDbContextProvider.CreateNewDbContextAsync();
        await EnableConstraintsAsync(ct);
        await dbContext.Database.MigrateAsync(ct);
    }

    private TableData? ReadTableData(JProperty table, string tableName)
    {
        var tableRowsJArray = JArray.Parse(table.Value.ToString());

        if (tableRowsJArray.Count <= 0)
        {
            return null;
        }

        var columnNamesInSource = ReadColumnNames(tableRowsJArray);

        // Gets all the column names of the target database for comparison purpose
        var columnsOnDb = maintenanceRepository.GetColumnNamesAndTypes(tableName);

        // If the backup contains no data, skip re-creation
        if (columnNamesInSource.Count <= 0 || tableRowsJArray.Count <= 0)
        {
            return null;
        }

        // Creates a new list of TableColumns
        var columns = columnNamesInSource.Select(i => new TableData.TableColumn(i,
                columnsOnDb.TryGetValue(i, out var val) ? val : ""))
            .ToList();

        return new TableData(tableName, columns, tableRowsJArray, jsonConversionService);
    }

    private static async Task RestoreTableDataAsync(BrandAndDesignDbContext dbContext, TableData? table, CancellationToken ct = default)
    {
        if (table == null)
        {
            return;
        }
        
        // Extracts all values of a single table so they can be written to the database
        var tableRowsStrings = table.ValuesAsSqlString();

        // Config
        const int rowsPerInsert = 50;

        // Divides all table rows in groups with fixed size of rowsPerInsert
        foreach (var rowChunk in tableRowsStrings.SplitInChunks(rowsPerInsert))
        {
            // Creates the actual sql query. Combination of:
            // - Base command with column names
            // - VALUES keyword for the row values
            // - Creates one sql insert query from all rows
            var sql = $"INSERT INTO {Constants.BdSchema}.{QuoteIdentifier(table.Name)} ({string.Join(',', table.Columns.Select(i => QuoteIdentifier(i.ColumnName)))}) "
                      + "VALUES " + string.Join(',', rowChunk);

            using var command = dbContext.Database.GetDbConnection().CreateCommand();
            
            command.CommandText = sql;
            
            // Opens connection to db without executing a command
            await dbContext.Database.OpenConnectionAsync(ct);
            
            // Executes the command without reading data from a table
            await command.ExecuteNonQueryAsync(ct);
        }
    }
    
    public async Task RestorePartWiseBackup(Stream inputStream, CancellationToken ct = default)
    {
        using var dbContext = await shortLivingDbContextProvider.CreateNewDbContextAsync();
        var jsonSerializer = new JsonSerializer();

        try
        {
            // Wait for other backup/restore excution to complete by acquiring a lock for the semaphore
            await SemaphoreSlim.WaitAsync(CancellationToken.None);

            using var streamReader = new StreamReader(inputStream);
            using var jsonReader = new JsonTextReader(streamReader);

            while (await jsonReader.ReadAsync(ct))
            {
                if (jsonReader.TokenType != JsonToken.StartObject)
                {
                    continue;
                }

                var tableJObject = jsonSerializer.Deserialize<JObject>(jsonReader);
                var table = tableJObject?.Properties().FirstOrDefault();

                if (table == null)
                {
                    continue;
                }

                var tableName = table.Name.Substring(0, table.Name.IndexOf('$'));
                var tableData = ReadTableData(table, tableName);
                
                if (tableName.ToLower().Contains("migrationshistory"))
                {
                    var lastMigrationName = tableData?.TableRowsJArray.LastOrDefault()?["MigrationId"]?
                        .ToString();

                    // Performs the Ef Core migration
                    await dbContext.GetService<IMigrator>()
                        .MigrateAsync(lastMigrationName, ct);

                    await DisableConstraintsAsync(ct);
                }
                else
                {
                    await RestoreTableDataAsync(dbContext, tableData, ct);
                }
            }
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Restore part-wise backup failed");
            throw;
        }
        finally
        {
            // Unlock the semaphore
            SemaphoreSlim.Release();
        }
    }
    
    private static string QuoteIdentifier(string identifier)
    {
        return "[" + identifier.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Reads all column names of the given table from its first row
    /// </summary>
    /// <param name="tableRowsJArray">Json object of the table to get columns for</param>
    /// <returns>List with all column names of the table</returns>
    private static List<string> ReadColumnNames(JArray tableRowsJArray)
    {
        // Gets a single row of the table data so columns can be extracted
        if (tableRowsJArray.First is not JObject tableFirstRow)
        {
            return new List<string>();
        }

        // Uses all property values as column names
        var columnNamesInSource = tableFirstRow.Properties().Select(p => p.Name).ToList();
        
        return columnNamesInSource;
    }

    private async Task DisableConstraintsAsync(CancellationToken ct = default)
    {
        using var dbContext = await shortLivingDbContextProvider.CreateNewDbContextAsync();

        // Set command timeout to high number because sql queries can take up a while sometimes
        dbContext.Database.SetCommandTimeout(Constants.DefaultSqlExecutionTimeout);

        var tableNames = maintenanceRepository.GetAllTableNames();

        foreach (var tableName in tableNames)
        {
            await dbContext.Database.ExecuteSqlRawAsync($"ALTER TABLE [{Constants.BdSchema}].[{tableName}] "
                                                  + "NOCHECK CONSTRAINT ALL", ct);
        }
    }    
    
    private async Task EnableConstraintsAsync(CancellationToken ct = default)
    {
        using var dbContext = await shortLivingDbContextProvider.CreateNewDbContextAsync();

        // Set command timeout to high number because sql queries can take up a while sometimes
        dbContext.Database.SetCommandTimeout(Constants.DefaultSqlExecutionTimeout);
            
        var tableNames = maintenanceRepository.GetAllTableNames();

        foreach (var tableName in tableNames)
        {
            await dbContext.Database.ExecuteSqlRawAsync($"ALTER TABLE [{Constants.BdSchema}].[{tableName}] "
                                                  + "CHECK CONSTRAINT ALL", ct);
        }
    }
}
