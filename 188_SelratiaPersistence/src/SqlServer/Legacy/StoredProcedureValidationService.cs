/*
 * Makes sure a named stored procedure exists in the current user's database, throwing
 * NotSupportedException when it does not. A static list of procedure names is shared by every
 * instance and guarded by a static lock. The first Check fills it from INFORMATION_SCHEMA.ROUTINES
 * using whichever user's connection is current at that time. Names missing from the list are
 * checked again through usp_StoredProcedure_Exist and are added once found, so the list only
 * grows. The connection string is fetched from the current user state each time it is needed.
 */
using System.Collections.Generic;

using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class StoredProcedureValidationService
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton log;
        
        public StoredProcedureValidationService(IObjectFactory objectFactory, IColibriLoggerSingleton log)
        {
            this.objectFactory = objectFactory;
            this.log = log;
        }

        /// <summary>
        /// The caller must hold StoredProceduresLock. The list is built only once per process.
        /// </summary>
        private void InitializeStoredProceduresListIfNeeded()
        {
            if (storedProcedures != null)
            {
                return;
            }

            CreateAndFillStoredProcedureList();
        }

        private void CreateAndFillStoredProcedureList()
        {
            object[][] rs = SqlHelper.ExecuteReader(
                GetConnectionString(), 
                "SELECT ROUTINE_NAME FROM INFORMATION_SCHEMA.ROUTINES " + 
                "WHERE ROUTINE_TYPE = 'PROCEDURE'",
                System.Data.CommandType.Text, 
                30, 
                System.Data.CommandBehavior.Default);

            // Created before the null check, so an empty result still marks the list as
            // initialized and the query is not repeated.
            storedProcedures = new List<string>();

            if (rs == null) return;
            
            foreach (object[] row in rs)
            {
                storedProcedures.Add(row[0].ToString());
            }
        }
        
        private bool DoesStoredProcedureExist(string uspName)
        {
            return DoesStoredProcedureExist(uspName, GetConnectionString());
        }

        public static bool DoesStoredProcedureExist(string uspName, string connectionString)
        {
            var query = Query.Create("usp_StoredProcedure_Exist").
                        AddParameter("@ProcedureName", uspName);

            var res = SqlHelper.ExecuteReaderOneRow(connectionString, query, SqlHelper.DefaultTimeout);

            // An empty row means false. Otherwise the first column must convert to exactly 1.
            return res.Length != 0 && System.Convert.ToInt32(res[0]) == 1;
        }

        static readonly object StoredProceduresLock = new object();
        
        private string GetConnectionString()
        {
            return objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().
                GetCurrentUserDbConnection().ReadonlyColibriDbConnection.ConnectionString;
        }
        
        public void Check(string storedProcedureName)
        {
            lock (StoredProceduresLock)
            {
                InitializeStoredProceduresListIfNeeded();

                // List<string>.Contains compares ordinally and case-sensitively, and it scans
                // linearly.
                if (storedProcedures.Contains(storedProcedureName)) return;

                if (DoesStoredProcedureExist(storedProcedureName))
                {
                    storedProcedures.Add(storedProcedureName);
                    return;
                }
            }

            // Reached only when neither the cached list nor the database knows the name. Logging
            // and throwing happen after the lock is released.
            log.ErrorFormat("Stored procedure not supported!: {0}", storedProcedureName);
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Static, so it is shared by all instances regardless of which connection filled it.
        /// </summary>
        private static List<string> storedProcedures;
    }
}
