using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Backend.Services
{
    /// <summary>
    /// Exports tables as JSON, either whole or as fixed-size numbered parts. Part sizes come from
    /// RowsPerTable, and DefaultRowsPerTable is used for any table not listed there.
    /// </summary>
    public class BackupService
    {
        // Fixed number of rows per backup part for each table.
        private static readonly Dictionary<string, int> RowsPerTable = new()
        {
            {"BrandItemImages", 10},
            {"BrandItems", 200},
            {"AbstractBrands", 200}
        };
        private static readonly int DefaultRowsPerTable = 5000;
        
        private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;
        private readonly IMaintenanceRepository maintenanceRepository;

        public BackupService(
            IDbContextProvider<BrandAndDesignDbContext> contextProvider, 
            IMaintenanceRepository maintenanceRepository)
        {
            this.contextProvider = contextProvider;
            this.maintenanceRepository = maintenanceRepository;
        }

        /// <summary>
        /// Operates through Ado.Net to avoid EF overhead
        /// </summary>
        /// <param name="cancellationToken"></param>
        public async Task<IList<string>> GetBackupParts(CancellationToken cancellationToken)
        {
            var dbContext = contextProvider.GetDbContext();
            var tableNames = GetTableNames();

            if (tableNames.Count == 0)
            {
                return new List<string>();
            }

            IList<BackupPart> backupParts = new List<BackupPart>();

            // Measure the table size
            foreach (var tableName in tableNames)
            {
                // Every table is read from the Constants.BdSchema schema; the table names carry no
                // schema.
                var fullTableName = $"{Constants.BdSchema}.{tableName}";
                await using var command = dbContext.Database.GetDbConnection().CreateCommand();
                command.CommandText = MaintenanceEfRepository.GetTableElementCountQuery(fullTableName);
                await dbContext.Database.OpenConnectionAsync(cancellationToken);
                await using var dataReader = await command.ExecuteReaderAsync(cancellationToken);
                
                // A count query should always return one row; if it returns none, the whole
                // listing stops with an exception instead of leaving that table out.
                if (await dataReader.ReadAsync(cancellationToken))
                {
                    var count = dataReader.GetInt32(0);
                    var partCount = PartCountForTable(tableName, count);
                    
                    backupParts.Add(new BackupPart {Tablename = tableName, PartCount = partCount});
                }
                else
                {
                    throw new Exception($"unexpected error while measuring table size for {tableName}");
                }
            }

            // generate list of keys (table names with part numbers) to be used in GET parameters
            var result = backupParts
                .SelectMany(part => Enumerable.Range(0, part.PartCount).Select(index => $"{part.Tablename}${index}"))
                .ToList();

            return result;
        }

        /// <summary>
        /// Part count is rowCount / partSize + 1, so a table with 0 rows still gets one part and an
        /// exact multiple gets one extra part, which reads back as "[]". With a part size of 200,
        /// 400 rows give 3 parts (0, 1, 2), and part 2 is empty.
        /// </summary>
        private static int PartCountForTable(string tableName, int rowCount)
        {
            // this ensures the last part always has some content if the target table exists in the DB
            return 1 + (rowCount / PartSizeForTable(tableName));
        }

        private static int PartSizeForTable(string tableName)
        {
            if (RowsPerTable.ContainsKey(tableName))
            {
                return RowsPerTable[tableName];
            }

            return DefaultRowsPerTable;
        }
       
        /// <summary>
        /// Using ADO.Net streams back a json document of the database for now.
        /// Brands and their images can exceed the size 10MB on their own. Thus we stream them directly.
        /// We only differentiate head with other tables through the schema (we only store the Design-Schema in this database).
        /// </summary>
        /// <param name="outputStream"></param>
        public void WriteBackupData(Stream outputStream)
        {
            var dbContext = contextProvider.GetDbContext();
            var tableNames = maintenanceRepository.GetAllTableNames();
        
            if (tableNames.Count == 0)
            {
                return;
            }

            // to ensure a valid sequence we restore the migration table first
            // assumption is that there is only a single element in the list that fulfills the assertion below
            var migrationTableName = tableNames.First(name => name.ToLower().Contains("migrationshistory"));
            tableNames.Remove(migrationTableName);
            tableNames.Insert(0, migrationTableName);

            // write to stream as JSON
            var textWriter = new StreamWriter(outputStream);
            using (JsonWriter writer = new JsonTextWriter(textWriter))
            {
                writer.WriteStartArray();
                
                foreach (var tableName in tableNames)
                {
                    var fullTableName = $"{Constants.BdSchema}.{tableName}";
                    using var command = dbContext.Database.GetDbConnection().CreateCommand();
                    var columnNames = maintenanceRepository.GetColumnNames(tableName);
                    command.CommandText = MaintenanceEfRepository.GetSelectAsJsonQuery(fullTableName, columnNames);
                    dbContext.Database.OpenConnection();
                    using var dataReader = command.ExecuteReader();
                    
                    // we are using a modified element, tableName + "$" + zero-indexed table part. This will allow us to split the cache queries later on
                    writer.WriteStartObject();
                    // The key always ends in "$0" here, because the whole table is written as one
                    // part in the same key format as the paged export.
                    writer.WritePropertyName($"{tableName}${0}");
                    // The query returns the JSON in one or more string rows that are joined in
                    // order. If there are no rows, the value is "[]" so every table still has a
                    // valid JSON array.
                    if (dataReader.Read())
                    {
                        var sb = new StringBuilder();
                        do
                        {
                            sb.Append(dataReader.GetString(0));
                        } while (dataReader.Read());

                        // The joined JSON is written as a string value, so it appears escaped
                        // inside the outer document and is not nested as objects.
                        writer.WriteValue(sb.ToString());
                    }
                    else
                    {
                        writer.WriteValue("[]");
                    }

                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
            }
        }

        /// <summary>
        /// Using ADO.Net streams back a json document of the database for now.
        /// Brands and their images can exceed the size 10MB on their own. Thus we stream them directly.
        /// We only differentiate head with other tables through the schema (we only store the Design-Schema in this database).
        /// </summary>
        /// <param name="outputStream"></param>
        /// <param name="partName">name of the table with page name</param>
        public void WriteBackupDataPart(Stream outputStream, string partName)
        {
            // partName must have the form "table$index" as produced by GetBackupParts; without a
            // "$" splitArr[1] throws IndexOutOfRange, and a non-numeric index makes int.Parse
            // throw FormatException.
            var splitArr = partName.Split("$");
            var tableName = splitArr[0];
            var partIndex = int.Parse(splitArr[1]);
            var partSize = PartSizeForTable(tableName);
            // The offset uses the same per-table part size as PartCountForTable, so the two must
            // stay in step. For BrandItemImages part 3, skip = 10 * 3 = 30 and take = 10.
            var skip = partSize * partIndex;
            var dbContext = contextProvider.GetDbContext();

            // only known tables may be put into the query
            if (!maintenanceRepository.GetAllTableNames().Contains(tableName))
            {
                throw new ArgumentException($"unknown table {tableName}", nameof(partName));
            }

            // write to stream as JSON
            var textWriter = new StreamWriter(outputStream);
            using JsonWriter writer = new JsonTextWriter(textWriter);
                
            writer.WriteStartArray();
                
            var fullTableName = $"{Constants.BdSchema}.{tableName}";
            using var command = dbContext.Database.GetDbConnection().CreateCommand();
            var columnNames = maintenanceRepository.GetColumnNames(tableName);
            command.CommandText = MaintenanceEfRepository.GetSelectPagedQuery(fullTableName, columnNames, skip, partSize);
            dbContext.Database.OpenConnection();
            using var dataReader = command.ExecuteReader();
                    
            // we are using a modified element, tableName + "$" + zero-indexed table part. This will allow us to split the cache queries later on
            writer.WriteStartObject();
            writer.WritePropertyName($"{tableName}${partIndex}");
            if (dataReader.Read())
            {
                var sb = new StringBuilder();
                do
                {
                    sb.Append(dataReader.GetString(0));
                } while (dataReader.Read());

                writer.WriteValue(sb.ToString());
            }
            else
            {
                writer.WriteValue("[]");
            }

            writer.WriteEndObject();
            writer.WriteEndArray();
        }

        /// <summary>
        /// Returns the repository's list with the migrations history table moved to the front when
        /// one is present; the list is reordered in place.
        /// </summary>
        private IList<string> GetTableNames()
        {
            var allTableNames = maintenanceRepository.GetAllTableNames();
        
            if (allTableNames.Count == 0)
            {
                return allTableNames;
            }

            // to ensure a valid sequence we restore the migration table first
            var migrationTableName = allTableNames.FirstOrDefault(name => name.ToLower().Contains("migrationshistory"));
            
            if (string.IsNullOrEmpty(migrationTableName))
            {
                return allTableNames;
            }
            
            allTableNames.Remove(migrationTableName);
            allTableNames.Insert(0, migrationTableName);

            return allTableNames;
        }
    }

    public class BackupPart
    {
        public string Tablename {get; set;}

        public int PartCount {get; set;}
    }
}
