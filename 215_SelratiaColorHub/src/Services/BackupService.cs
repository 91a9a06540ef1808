/*
 * Exports the tables of the pos schema as JSON, either whole or in numbered parts. GetBackupParts
 * counts each table's rows and turns the counts into part names of the form "Table$index". A
 * caller then passes these names one at a time to WriteBackupDataPart, while WriteBackupData
 * writes every table in one pass. Both writers go through WriteData, which runs SQL Server FOR
 * JSON queries and writes an array of single-property objects whose values are each table's JSON
 * held as a string. Table names come from MaintenanceService, with any migrations history table
 * moved to the front.
 */
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Utils;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Services;

public class BackupService
{
    private readonly IDbContextProvider<Infrastructure.DbContext.PosDbContext> contextProvider;
    private readonly MaintenanceService maintenanceService;

    public BackupService(IDbContextProvider<Infrastructure.DbContext.PosDbContext> contextProvider, MaintenanceService maintenanceService)
    {
        this.contextProvider = contextProvider;
        this.maintenanceService = maintenanceService;
    }

    /// <summary>
    /// For example, a table T with 25,000 rows at the default part size yields "T$0", "T$1" and
    /// "T$2", while a table with 0 rows yields no names at all.
    /// </summary>
    public async Task<IList<string>> GetBackupParts(CancellationToken cancellationToken)
    {

        var dbContext = this.contextProvider.GetDbContext();
        var tableNames = GetTableNames();

        if (tableNames.Count == 0)
        {
            return new List<string>();
        }

        IList<BackupPart> backupParts = new List<BackupPart>();
        foreach (var tableName in tableNames)
        {
            var fullTableName = $"pos.{tableName}";
            using var command = dbContext.Database.GetDbConnection().CreateCommand();
            command.CommandText = GetTableElementCountQuery(fullTableName);
            await dbContext.Database.OpenConnectionAsync(cancellationToken);
            using var dataReader = await command.ExecuteReaderAsync(cancellationToken);
            if (await dataReader.ReadAsync(cancellationToken))
            {
                var countValue = dataReader.GetInt32(0);
                var partCount = PartCountForTable(tableName, countValue);
                backupParts.Add(new BackupPart(tableName, partCount));
            }
            else
            {
                throw new Exception($"unexpected error while measuring table size for {tableName}");
            }
        }

        return backupParts
            .SelectMany(part => Enumerable.Range(0, part.PartCount).Select(index => $"{part.TableName}${index}"))
            .ToList();
    }

    /// <summary>
    /// Rounds up so that a trailing partial page still gets its own part: 10,001 rows at 10,000 per
    /// part give 2 parts, and 7 rows at 1 per part give 7.
    /// </summary>
    private static int PartCountForTable(string tableName, int rowCount)
    {
        return (int)Math.Ceiling(((double)rowCount) / PartSizeForTable(tableName));
    }

    /// <summary>
    /// The lookup uses the exact, case-sensitive table name, since the dictionary uses the default
    /// string comparer.
    /// </summary>
    private static int PartSizeForTable(string tableName)
    {
        if (RowsPerTable.ContainsKey(tableName))
        {
            return RowsPerTable[tableName];
        }
        return DefaultRowsPerTable;
    }

    private static readonly Dictionary<string, int> RowsPerTable = new() { { "DealerPackageVersions", 1 } };
    private static readonly int DefaultRowsPerTable = 10000;

    public void WriteBackupDataPart(Stream outputStream, string partName)
    {
        // The name must have the "Table$index" form built by GetBackupParts. A name without "$"
        // makes the [1] index throw, and a non-numeric index makes int.Parse throw
        // FormatException.
        var tableNameAndIndex = partName.Split("$");
        var tableName = tableNameAndIndex[0];
        var partIndex = int.Parse(tableNameAndIndex[1]);

        var rowsPerTable = PartSizeForTable(tableName);
        // For example, "T$2" at 10,000 rows per part skips 20,000 rows and fetches the next
        // 10,000.
        var skipCount = rowsPerTable * partIndex;

        var writeDetails = new WriteDetails(outputStream, new List<string> { tableName }, rowsPerTable, skipCount);

        WriteData(writeDetails, true);
    }

    public void WriteBackupData(Stream outputStream)
    {
        var tableNames = GetTableNames();

        if (tableNames.Count == 0)
        {
            return;
        }

        // Part size and skip count are zero here because the unpaged query never reads them.
        var writeDetails = new WriteDetails(outputStream, tableNames, 0, 0);
        WriteData(writeDetails, false);
    }

    private void WriteData(WriteDetails writeDetails, bool isPagedQuery)
    {
        var dbContext = this.contextProvider.GetDbContext();

        using JsonWriter jsonWriter = new JsonTextWriter(new StreamWriter(writeDetails.OutputStream));
        jsonWriter.WriteStartArray();
        foreach (var tableName in writeDetails.TableNames)
        {
            // The name is bracket-quoted with any "]" doubled, so it is spliced into the SQL text
            // as a single identifier.
            var fullTableName = $"pos.[{tableName.Replace("]", "]]")}]";

            using var command = dbContext.Database.GetDbConnection().CreateCommand();
            command.CommandText = isPagedQuery ? GetSelectPagedQuery(fullTableName, writeDetails.SkipCount, writeDetails.PartSize) : GetSelectQuery(fullTableName);
            dbContext.Database.OpenConnection();
            using var dataReader = command.ExecuteReader();
            jsonWriter.WriteStartObject();
            jsonWriter.WritePropertyName($"{tableName}${0}"); // ColligationBackend expects every table to be broken into chunks even if there's only one chunk
            // SQL Server splits a FOR JSON result across several rows of one column, so the rows
            // are concatenated to rebuild one JSON text. An empty table returns no rows and is
            // written as "[]".
            if (dataReader.Read())
            {
                var stringBuilder = new StringBuilder();
                do
                {
                    stringBuilder.Append(dataReader.GetString(0) /* 0 is always the position of the json object returned by FOR JSON queries */);
                }
                while (dataReader.Read());

                // Written as a JSON string value, so the table data appears escaped inside the
                // output rather than as nested JSON.
                jsonWriter.WriteValue(stringBuilder.ToString());
            }
            else
            {
                jsonWriter.WriteValue("[]");
            }
            jsonWriter.WriteEndObject();
        }
        jsonWriter.WriteEndArray();
    }

    private IList<string> GetTableNames()
    {
        var tableNames = this.maintenanceService.GetAllTableNames();

        if (tableNames.Count == 0)
        {
            return tableNames;
        }

        // The match is a case-insensitive substring test, and only the first matching name is
        // moved.
        var migrationsHistoryTableName = tableNames
          .FirstOrDefault(name => name.ToLower().Contains("migrationshistory"));

        if (string.IsNullOrEmpty(migrationsHistoryTableName))
        {
            return tableNames;
        }
        else
        {
            // for best consistency putting the migrationshistory table first
            tableNames.Remove(migrationsHistoryTableName);
            tableNames.Insert(0, migrationsHistoryTableName);
            return tableNames;
        }
    }

    public static string GetSelectQuery(string fullTableName)
    {
        // AUTO shapes each row as an object keyed by column name. INCLUDE_NULL_VALUES writes null
        // columns as explicit nulls instead of dropping them.
        return $"SELECT * FROM {fullTableName} FOR JSON AUTO, INCLUDE_NULL_VALUES";
    }

    public static string GetSelectPagedQuery(string fullTableName, int skip, int take)
    {
        // SQL Server allows OFFSET/FETCH only after an ORDER BY, and ORDER BY (SELECT NULL)
        // satisfies that without naming a column.
        return $"SELECT * FROM {fullTableName} Order by(select null) OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY FOR JSON AUTO, INCLUDE_NULL_VALUES";
    }

    public static string GetTableElementCountQuery(string fullTableName)
    {
        return $"SELECT Count(*) FROM {fullTableName}";
    }
}

/// <summary>
/// Holds one table name and the number of "Table$index" part names GetBackupParts emits for it.
/// </summary>
public class BackupPart
{
    public BackupPart(string tableName, int partCount)
    {
        this.TableName = tableName;
        this.PartCount = partCount;
    }

    public string TableName { get; init; }
    public int PartCount { get; init; }
}
