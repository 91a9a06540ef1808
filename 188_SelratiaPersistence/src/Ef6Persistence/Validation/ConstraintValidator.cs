/*
 * Runs SQL Server's DBCC CHECKCONSTRAINTS on the ColibriDb catalog and returns each reported
 * violation as a ConstraintError. The connection is resolved through the service locator and
 * wrapped in a short-lived EF6 context. The raw query result is read asynchronously into a list.
 * The DBCC output is first captured in a temporary table, so that a plain SELECT can return it
 * with column names matching the ConstraintError properties.
 */
namespace Selratia.Persistence.Ef6Persistence.Validation
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Threading.Tasks;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Interfaces.Persistence;
    using Selratia.Persistence.Ef6Persistence.Context;
    using Selratia.Persistence.Ef6Persistence.Interfaces;

    public class ConstraintValidator
    {
        public async Task<List<ConstraintError>> ValidateConstraints()
        {
            // Resolved on each call rather than injected; its read-only connection is what the
            // context below is built on.
            var dbConnection = ServiceLocator.ObjectFactory.Create<IUserDbConnection>();
            // The context is disposed only after the awaited list has been built, so the query
            // finishes before the connection closes.
            using (IEf6DbContext ctx = new ColibriDbContext(dbConnection.ReadonlyColibriDbConnection))
            {
                // DBCC output cannot be selected directly, so INSERT ... EXEC copies it into the
                // temp table by column position. Any leftover #validationTable is dropped first so
                // the CREATE does not fail. ALL_CONSTRAINTS also checks disabled constraints, and
                // ALL_ERRORMSGS returns every violating row.
                return await ctx.Database
                    .SqlQuery<ConstraintError>(@"
                                                        USE ColibriDb;
                                                        
                                                        IF OBJECT_ID(N'tempdb..#validationTable', N'U') IS NOT NULL 
                                                        DROP TABLE #validationTable

                                                        -- Create the table to accept the results
                                                        CREATE TABLE #validationTable (
                                                           TableName NVARCHAR(MAX),
                                                           ConstraintName NVARCHAR(MAX),
                                                           WhereOccured NVARCHAR(MAX)
                                                           )

                                                        -- Execute the command, putting the results in the table
                                                        INSERT INTO #validationTable 
                                                           EXEC ('DBCC CHECKCONSTRAINTS WITH ALL_CONSTRAINTS,ALL_ERRORMSGS')

                                                        -- Display the results
                                                        SELECT * 
                                                        FROM #validationTable
                                                        GO")
                    .ToListAsync()
                    .ConfigureAwait(false);
            }
        }
    }
}
