/*
 * Replaces the ColibriDbContext's database. If it exists, it is switched to single-user and
 * deleted. On failure it is set back to multi-user and the error is logged. In every case Create
 * is then called to build the database from the model.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Data.Entity;
using System.Transactions;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    public class DropCreateTablesInitalizer : IDatabaseInitializer<ColibriDbContext>
    {
        public void InitializeDatabase(ColibriDbContext context)
        {
            var dbExists = context.Database.Exists();
            // Suppress keeps these statements out of any ambient transaction, since ALTER
            // DATABASE, DROP DATABASE and CREATE DATABASE cannot run inside a user transaction.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (dbExists == true)
                {
                    try
                    {
                        // ROLLBACK IMMEDIATE disconnects other sessions so Delete is not blocked
                        // by them. The database name is bracket-quoted with any ] doubled.
                        context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction,
                            "ALTER DATABASE [" + context.Database.Connection.Database?.Replace("]", "]]") + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                        context.Database.Delete();
                    }
                    catch (Exception ex)
                    {
                        context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction,
                            "ALTER DATABASE [" + context.Database.Connection.Database?.Replace("]", "]]") + "] SET MULTI_USER WITH ROLLBACK IMMEDIATE");
                        // If ServiceLocator has no object factory, or the factory has no logger,
                        // the error is dropped silently. Execution then continues to Create.
                        ServiceLocator.ObjectFactory?.CreateLogger(typeof(DropCreateTablesInitalizer))?.Error(ex);
                    }
                }

                context.Database.Create();
            }
        }
    }
}
