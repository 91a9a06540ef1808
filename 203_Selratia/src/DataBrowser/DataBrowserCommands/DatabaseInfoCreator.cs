/*
 * Builds a one-row, already accepted DatabaseInfoDS describing the current connection together
 * with the global illuminant and observer. A connection string starting with "http" is used as is
 * for both the source and the path. Otherwise SqlConnection parses the string, and the path is
 * built as \\server\database; for example, data source srv1 and database Colors give
 * \\srv1\Colors.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Microsoft.Data.SqlClient;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class DatabaseInfoCreator
	{
		public DatabaseInfoDS CreateDatabaseInfoDs()
		{
            var constr = SelratiaPersistenceManager.Instance.ConnectionString;
            
            if (constr.StartsWith("http"))
            {
                var databaseInfoDs = new DatabaseInfoDS();
                databaseInfoDs.DatabaseInfo.AddDatabaseInfoRow(constr, "", constr, DateTime.UtcNow,
                    Domain.Computation.ColorimetryGlobals.Illuminant, Domain.Computation.ColorimetryGlobals.Observer);
                databaseInfoDs.AcceptChanges();
                return databaseInfoDs;
            }
            
			SqlConnection connection = new SqlConnection(constr);

			DatabaseInfoDS databaseInfo = new DatabaseInfoDS();
			databaseInfo.DatabaseInfo.AddDatabaseInfoRow(connection.DataSource, connection.Database,
				$@"\\{connection.DataSource}\{connection.Database}", DateTime.UtcNow,
                Domain.Computation.ColorimetryGlobals.Illuminant, Domain.Computation.ColorimetryGlobals.Observer);

			databaseInfo.AcceptChanges();

			return databaseInfo;
		}
	}
}
