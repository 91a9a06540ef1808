/*
 * Turns the rows of the old DatabaseDS dataset into new connection DTOs, keeping one entry per
 * server and catalog pair. Each row is converted by the injected converter. When a row's server
 * and catalog match an earlier entry, ignoring case, the entry with the later last-connection time
 * is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.FilePersistence
{
    public class DbConfigFileConverter : IDbConfigFileConverter
    {
        private readonly IOldDbConverter oldDbConverter;

        public DbConfigFileConverter(
            IOldDbConverter oldDbConverter)
        {
            this.oldDbConverter = oldDbConverter;
        }

        public IList<ColibriDbConnection> ConvertToNewDatabaseConnectionFormat(DatabaseDS databaseDs)
        {
            //Remove duplicates due to bug in ColibriDbConfig Logic
            var newList = new List<ColibriDbConnection>();
            // A null dataset gives an empty list, not null.
            if (databaseDs == null)
                return newList;
            foreach (DatabaseDS.DatabaseInfoRow row in databaseDs.DatabaseInfo)
            {
                var connection = oldDbConverter.FromOlDbConnection(row);
                var existingList = newList.FirstOrDefault(cdb =>
                    string.Equals(cdb.Catalog, connection.Catalog, System.StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(cdb.Server, connection.Server, System.StringComparison.InvariantCultureIgnoreCase));
                if (existingList != null)
                {
                    // Ties go to the current row: with equal timestamps the earlier entry is
                    // removed and the current one appended, so it moves to the end of the list.
                    if (existingList.LastConnectionDateTime > connection.LastConnectionDateTime)
                    {
                        continue;
                    }
                    newList.Remove(existingList);
                }

                newList.Add(connection);
            }

            return newList;
        }
    }
}
