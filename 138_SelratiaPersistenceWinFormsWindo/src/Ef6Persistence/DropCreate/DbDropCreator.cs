/*
 * Creates, drops, checks and seeds the application database through EF6 contexts built from a
 * read-only connection, and restores it from a backup stream. Overloads without a connection ask
 * the object factory for the current user's connection and then call the overload that takes one.
 * The main Create picks the provider configuration, creates the schema when the database is
 * missing or overwrite is forced, and then runs seed data, default-value patches, stored-procedure
 * scripts and the client login setup, in that order. Each helper opens its own short-lived context
 * on the same connection, so no context is shared between steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using Microsoft.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Configuration;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.SqlServer.DropCreate;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Framework.DependencyInjection;


namespace Selratia.Persistence.WinForms.Windows.Ef6Persistence.DropCreate
{
    public class DbDropCreator : IDbDropCreator
    {
        /// <summary>
        /// Receives the backup stream after Restore has recreated an empty database.
        /// </summary>
        private readonly IDbBackupRestore backupRestorer;
        private readonly IColibriLoggerSingleton log;
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// The factory is kept rather than resolved connections because the current user's
        /// connection is looked up again on every call.
        /// </summary>
        public DbDropCreator(IDbBackupRestore backupRestore, IColibriLoggerSingleton log, IObjectFactory objectFactory)
        {
            backupRestorer = backupRestore;
            this.log = log;
            this.objectFactory = objectFactory;
        }

        public void Create(bool forceOverwrite = false, bool fillInitialData = false, DbProviderType dbProviderType = null, DboSchemaVersionInfo dboSchemaVersionInfoFromBackup = null)
        {
            // Resolved at call time, so a user switch between calls targets the new user's
            // database.
            var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
            Create(forceOverwrite, fillInitialData, dbProviderType, userDbConnection.ReadonlyColibriDbConnection, dboSchemaVersionInfoFromBackup);
        }

        public async Task CreateAsync(bool forceOverwrite, bool fillInitialData, DbProviderType dbProviderType, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo dboSchemaVersionInfoFromBackup)
        {
            // Runs the synchronous Create on a thread pool thread; any exception it rethrows
            // surfaces when the returned task is awaited.
            await Task.Run(() => Create(forceOverwrite, fillInitialData, dbProviderType, colibriDbConnection, dboSchemaVersionInfoFromBackup));
        }

        public void Create(bool forceOverwrite, bool fillInitialData, DbProviderType dbProviderType, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo dboSchemaVersionInfoFromBackup)
        {
            // A null connection falls back to the factory's IUserDbConnection, not to IUserState
            // as the other overloads do.
            if (colibriDbConnection == null)
            {
                colibriDbConnection = objectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection;
            }
            try
            {
                if (dbProviderType == null)
                    dbProviderType = DbProviderType.SqlServer;

                // The provider configuration is set before the first context below is built, so
                // that context uses the chosen provider.
                DbConfiguration.SetConfiguration(new ColibriDbConfiguration(dbProviderType));

                using (var ctx = new ColibriDbContext(colibriDbConnection))
                {
                    // Exists uses its own context, so this check does not initialize ctx.
                    if (Exists(colibriDbConnection))
                    {
                        // An existing database without forceOverwrite keeps its schema, but the
                        // seed and setup steps below still run against it.
                        if (forceOverwrite)
                        {
                            Delete(colibriDbConnection);
                            ctx.Database.Create();
                            // Passing true forces the initializer to run even if it already ran
                            // for this context type in the app domain.
                            ctx.Database.Initialize(true);
                        }
                    }
                    else
                    {
                        ctx.Database.Create();
                        ctx.Database.Initialize(true);
                    }

                    // These steps need the schema to exist, so they come after the create branch;
                    // they run whether or not the schema was just created.
                    Seed(fillInitialData, colibriDbConnection, dboSchemaVersionInfoFromBackup);
                    AddDefaultValues(colibriDbConnection);
                    AddStoredProcedure(colibriDbConnection);
                    // Ensures the fixed client login and its database user exist on the server
                    // behind this connection.
                    AssureDbUser("ColibriClient", "<db-password>", colibriDbConnection);
                }
            }
            catch (Exception e)
            {
                log.Error("DbDropCreator Create()", e);
                // A bare throw keeps the original stack trace after the error is logged.
                throw;
            }
        }

        /// <summary>
        /// Drops and recreates the current user's database without initial data, so the backup is
        /// restored into an empty schema.
        /// </summary>
        public void Restore(Stream dataToRestore, DbProviderType dbProviderType = null)
        {
            Create(true, false, dbProviderType);
            backupRestorer.Restore(dataToRestore);
        }

        public bool Exists()
        {
            // Unlike the parameterless Create, a missing current connection fails here with
            // ArgumentNullException.
            var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection() ?? throw new ArgumentNullException("userDbConnection");
            return Exists(userDbConnection.ReadonlyColibriDbConnection);
        }

        public bool Exists(IReadonlyColibriDbConnection colibriDbConnection)
        {
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {
                return ctx.Database.Exists();
            }
        }

        public void Delete()
        {
            var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection() ?? throw new ArgumentNullException("userDbConnection");
            Delete(userDbConnection.ReadonlyColibriDbConnection);
        }

        public void Delete(IReadonlyColibriDbConnection colibriDbConnection)
        {
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {
                try
                {
                    ctx.Database.Delete();
                }
                catch (Exception e)
                {
                    log.Error("DbDropCreator Delete()", e);
                    throw;
                }
            }
        }

        public bool IsCompatibleWithModel()
        {
            var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection() ?? throw new ArgumentNullException("userDbConnection");
            return IsCompatibleWithModel(userDbConnection.ReadonlyColibriDbConnection);
        }

        public bool IsCompatibleWithModel(IReadonlyColibriDbConnection colibriDbConnection)
        {
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {
                // With true, EF throws instead of returning a result when the database holds no
                // model metadata to compare against.
                return ctx.Database.CompatibleWithModel(true);
            }
        }

        /// <summary>
        /// Patches existing schemas so later inserts can omit the key columns and let SQL Server
        /// generate them.
        /// </summary>
        static void AddDefaultValues(IReadonlyColibriDbConnection colibriDbConnection)
        {
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {

                // Each Oid column is added only when its table exists and the column is missing,
                // so the script can run repeatedly. Because the new column is NOT NULL with a
                // default, SQL Server fills existing rows with newid() values.
                ctx.Database.ExecuteSqlCommand(@"
IF (EXISTS(SELECT * FROM sys.tables WHERE name = 'IngredientCombiListColorGroupCombiCollection') AND NOT EXISTS(SELECT * FROM sys.columns WHERE Name = N'Oid' AND Object_ID = Object_ID(N'IngredientCombiListColorGroupCombiCollection')))
BEGIN
	ALTER TABLE dbo.IngredientCombiListColorGroupCombiCollection ADD Oid uniqueidentifier NOT NULL DEFAULT newid() 
END;
IF (EXISTS(SELECT * FROM sys.tables WHERE name = 'IngredientCombiListIngredientCombiCollection') AND NOT EXISTS(SELECT * FROM sys.columns WHERE Name = N'Oid' AND Object_ID = Object_ID(N'IngredientCombiListIngredientCombiCollection')))
BEGIN
	ALTER TABLE dbo.IngredientCombiListIngredientCombiCollection ADD Oid uniqueidentifier NOT NULL DEFAULT newid() 
END;");

                // These constraints are added only when they do not exist yet, like the Oid columns
                // above.
                ctx.Database.ExecuteSqlCommand("IF NOT EXISTS(SELECT * FROM sys.default_constraints WHERE name = N'DF_PropertyType_OID') ALTER TABLE dbo.PropertyType ADD CONSTRAINT DF_PropertyType_OID DEFAULT (newid()) FOR PropertyType_OID");
                ctx.Database.ExecuteSqlCommand("IF NOT EXISTS(SELECT * FROM sys.default_constraints WHERE name = N'DF_PropertyEnumeration_OID') ALTER TABLE dbo.PropertyEnumeration ADD CONSTRAINT DF_PropertyEnumeration_OID DEFAULT (newid()) FOR PropertyEnumeration_OID");
            }
        }

        /// <summary>
        /// Runs the stored-procedure script from the resource manager batch by batch, then the
        /// database info statements.
        /// </summary>
        static void AddStoredProcedure(IReadonlyColibriDbConnection colibriDbConnection)
        {
            var fileContent = DbRessourceManager.StoredProceduresString;

            // Splitting on a bare "GO" also catches a GO at the end of the file with no line
            // break; lowercase "go" splits only when a newline follows it.
            string[] separator = new string[] { "GO", "go" + Environment.NewLine };
            // Split auf "GO\r\n" funktioniert nicht, wenn man die Datei von Hand editiert und GO in einer Zeile steht (ohne Umbruch)
            var sqlCommands =
                fileContent.Split(separator, StringSplitOptions.None);
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {
                // Empty pieces appear when separators are adjacent or at the file's start or end;
                // executing them is skipped.
                foreach (var command in sqlCommands.Where(
                             storedProcedure => storedProcedure != ""))
                {
                    // A piece holding only a line break is what remains between "GO" and the next
                    // line; it is skipped as well.
                    if (command == "\r\n") continue;
                    ctx.Database.ExecuteSqlCommand(command);
                }

                // DbInfo
                foreach (var command in InitialData.GetDatabaseInfo())
                {
                    ctx.Database.ExecuteSqlCommand(command);
                }
            }
        }

        /// <summary>
        /// Inserts initial data into database.
        /// </summary>
        public void Seed(bool fillInitialData, DboSchemaVersionInfo dboSchemaVersionInfoFromBackup)
        {
            // No null check here: if the user has no current connection, reading
            // ReadonlyColibriDbConnection throws.
            var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();
            Seed(fillInitialData, userDbConnection.ReadonlyColibriDbConnection, dboSchemaVersionInfoFromBackup);
        }

        /// <summary>
        /// Inserts initial data into database.
        /// </summary>
        public void Seed(bool fillInitialData, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo dboSchemaVersionInfoFromBackup)
        {
            // The industry sets are written on every call, whether or not fillInitialData is set;
            // the Industry_SubIndustry link set runs after both sets it names.
            ExecuteDbQuery(InitialData.GetIndustry(), colibriDbConnection);
            ExecuteDbQuery(InitialData.GetSubIndustry(), colibriDbConnection);
            ExecuteDbQuery(InitialData.GetIndustry_SubIndustry(), colibriDbConnection);

            if (fillInitialData)
            {
                // The rest is inserted only on request, with each link set such as Role_Permission
                // or ColibriUserGroup_User placed after the sets it connects.
                ExecuteDbQuery(InitialData.GetRole(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetRole_Permission(), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetColibriUser(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetColibriUserGroup(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetColibriUserGroup_User(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetColibriUserGroup_Role(), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetSlotSpectrumConditions(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetSlot(), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetStatus(), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetRootFolders(), colibriDbConnection);

                // CounterId is a property, not a method like the other sources, but it is run the
                // same way.
                ExecuteDbQuery(InitialData.CounterId, colibriDbConnection);

                ExecuteDbQuery(InitialData.GetReportSettings(), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetImage(), colibriDbConnection);
                ExecuteDbQuery(InitialData.GetImageRelation(), colibriDbConnection);

                // The version rows are built from the backup's schema version info, which is null
                // when Create was called without one.
                ExecuteDbQuery(InitialData.GetVersionStatus(dboSchemaVersionInfoFromBackup), colibriDbConnection);

                ExecuteDbQuery(InitialData.GetSettingsData(), colibriDbConnection);
            }
        }

        /// <summary>
        /// Each statement runs as a separate command on one new context; an empty sequence opens
        /// the context and executes nothing.
        /// </summary>
        static void ExecuteDbQuery(IEnumerable<string> strings, IReadonlyColibriDbConnection colibriDbConnection)
        {
            using (var ctx = new ColibriDbContext(colibriDbConnection))
            {
                foreach (var s in strings)
                {
                    ctx.Database.ExecuteSqlCommand(s);
                }
            }
        }

        /// <summary>
        /// Assures the client DB user.
        /// </summary>
        void AssureDbUser(string userId, string userPwd, IReadonlyColibriDbConnection colibriDbConnection)
        {
            log.Info($"AssureDbUser");
            // The raw connection string is used because the login statements run through
            // SqlClient, outside EF.
            var connectionString = colibriDbConnection.ConnectionString;

            using (var sqlConnection = new SqlConnection(connectionString))
            {
                // CREATE LOGIN does not accept parameters, so the statement is built as text.
                // QUOTENAME brackets the login name and wraps the password in single quotes,
                // doubling any quote inside it. The login is created only when it is missing, and
                // the database user with db_owner membership only when that user is missing.
                using (var addIngredientColumnCommand = new SqlCommand(@"
if not exists (select * from master.dbo.syslogins where loginname = @userId)
BEGIN
DECLARE @createLogin nvarchar(max) = N'CREATE LOGIN ' + QUOTENAME(@userId) + N' WITH PASSWORD = N' + QUOTENAME(@userPwd, '''') + N', CHECK_POLICY = OFF;';
EXEC (@createLogin);
END
if not exists (select * from sys.database_principals where name = @userId)
BEGIN
EXEC sp_adduser @userId, @userId, 'db_owner'
END
", sqlConnection))
                {
                    // The values go in as parameters; the T-SQL builds the CREATE LOGIN text from
                    // them itself.
                    addIngredientColumnCommand.Parameters.AddWithValue("@userId", userId);
                    addIngredientColumnCommand.Parameters.AddWithValue("@userPwd", userPwd);
                    // The connection is opened only after the command and its parameters are set
                    // up, and is closed when the using block ends.
                    sqlConnection.Open();
                    // Uses the shared default timeout instead of the SqlCommand default of 30
                    // seconds.
                    addIngredientColumnCommand.CommandTimeout = SqlHelper.DefaultTimeout;
                    addIngredientColumnCommand.ExecuteNonQuery();
                }

                log.Info($"AssureDbUser done");
            }
        }
    }
}
