/*
 * Creates, restores, backs up and maintains SQL Server databases. Plain ADO.NET commands run
 * alongside injected script runners, bacpac runners and "concerns" services obtained from the
 * object factory. Creation drops and recreates the catalog through master, optionally adds a SQL
 * login and db_owner user, checks the server version, runs schema and procedure scripts picked by
 * the target schema version, then inserts initial data and lets the concern services upgrade their
 * tables. Zip restore builds an empty database, then reads each entry as the version record, a
 * concern part or an XML DataSet written table by table, and finishes with numbered update scripts
 * plus the bacpac migration. Async services are called by blocking on Task.Run, and restore entry
 * points set the user connection's restore flag and clear it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.Persistence.SqlServer.DropCreate;
using Selratia.Persistence.SqlServer.Migration;
using Selratia.Services.Database;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.SqlServer.Legacy;

/// <summary>
/// All fields are readonly and set once in the constructor, so an instance carries no per-call
/// state; every database call opens its own SqlConnection or receives one from the caller.
/// </summary>
public class ColibriDatabaseHelper : IColibriDatabaseHelper
{
    private readonly IColibriLoggerSingleton log;

    /// <summary>
    /// Copied once from the provider and used as SqlCommand.CommandTimeout, which is in seconds,
    /// and as the lower bound and unit of the bulk copy timeout in WriteBackupData.
    /// </summary>
    private readonly int sqlTimeout;
    private readonly IColibriDbConnectionFactory connectionFactory;
    private readonly IDatabaseConnectionService databaseConnectionService;
    private readonly IObjectFactory objectFactory;
    private readonly SqlScriptRunner sqlScriptRunner;
    private readonly IBacPacMigrationRunner bacPacMigrationRunner;
    private readonly SqlScriptReader sqlScriptReader;
    private readonly LegacySqlScriptLoader legacySqlScriptLoader;
    private readonly IBacPacRestoreRunner bacPacRestoreRunner;
    private readonly IUserDbConnection userDbConnection;
    private readonly IBacPacRestoreChecker bacPacRestoreChecker;

    /// <summary>
    /// Stores the injected collaborators unchanged. Only the timeout is read at construction, so a
    /// later change to SqlTimeoutProvider.SqlTimeout does not reach an existing instance.
    /// </summary>
    public ColibriDatabaseHelper(
        IColibriDbConnectionFactory connectionFactory,
        IColibriLoggerSingleton log,
        IDatabaseConnectionService databaseConnectionService,
        IObjectFactory objectFactory,
        SqlScriptRunner sqlScriptRunner,
        SqlTimeoutProvider sqlTimeoutProvider,
        IBacPacMigrationRunner bacPacMigrationRunner,
        SqlScriptReader sqlScriptReader,
        LegacySqlScriptLoader legacySqlScriptLoader,
        IBacPacRestoreRunner bacPacRestoreRunner,
        IUserDbConnection userDbConnection,
        IBacPacRestoreChecker bacPacRestoreChecker)
    {
        this.connectionFactory = connectionFactory;
        this.log = log;
        this.databaseConnectionService = databaseConnectionService;
        this.objectFactory = objectFactory;
        this.sqlScriptRunner = sqlScriptRunner;
        this.bacPacMigrationRunner = bacPacMigrationRunner;
        this.sqlScriptReader = sqlScriptReader;
        this.legacySqlScriptLoader = legacySqlScriptLoader;
        this.bacPacRestoreRunner = bacPacRestoreRunner;
        this.userDbConnection = userDbConnection;
        this.bacPacRestoreChecker = bacPacRestoreChecker;

        // Reads the int value now; the provider itself is not kept as a field.
        sqlTimeout = sqlTimeoutProvider.SqlTimeout;
    }

    /// <summary>
    /// Resolves a new IAllConcernsRestoreService on each call and blocks until ClearTablesAsync
    /// completes. Task.Run moves the async work off any captured synchronization context, which
    /// keeps the blocking wait from deadlocking on a UI thread. GetAwaiter().GetResult() rethrows
    /// the original exception rather than an AggregateException.
    /// </summary>
    public void ClearDatabaseForConcerns(IReadonlyColibriDbConnection colibriDbConnection)
    {
        Task.Run(() => objectFactory.Create<IAllConcernsRestoreService>().ClearTablesAsync(colibriDbConnection))
            .GetAwaiter()
            .GetResult();
    }

    /// <summary>
    /// Runs the concern upgrade for the given connection, passing null as the second argument.
    /// Unlike ClearDatabaseForConcerns, this uses Wait(), so a failure reaches the caller wrapped
    /// in an AggregateException. CreateNewDatabase calls this after its own connection has been
    /// disposed.
    /// </summary>
    public void WriteDatabaseForConcerns(IReadonlyColibriDbConnection colibriDbConnection)
    {
        Task.Run(() => objectFactory.Create<IAllConcernsMigrationService>().TryUpgradeDbsAsync(colibriDbConnection, null))
            .Wait();
    }

    /// <summary>
    /// Appends one deflated zip entry per concern backup part to an already open ZipOutputStream.
    /// zipEntryCounter is an int passed by value, so the increments made here are not returned; the
    /// caller must add the number of parts itself. For example, a counter of 7 with three parts
    /// produces entry indices 7, 8 and 9, and the caller's variable still holds 7 afterwards.
    /// </summary>
    public void BackupConcerns(
        IReadonlyColibriDbConnection colibriDbConnection,
        ZipOutputStream zOut,
        int zipEntryCounter,
        IProgress<ProgressInformation>? progress = null,
        CancellationToken ct = default)
    {
        // Collects every part before any entry is written. The cancellation token goes both to
        // Task.Run and to the service, so cancelling before the task starts also stops it from
        // starting.
        IReadOnlyCollection<IBackupPart> backupParts = Task.Run(() =>
                objectFactory.Create<IAllConcernsBackupService>().GetBackupPartsAsync(colibriDbConnection, progress, ct),
                ct)
            .GetAwaiter()
            .GetResult();

        foreach (var backupPart in backupParts) {
            // The part name becomes the entry name unchanged, so two parts with the same name
            // would produce two entries with that name.
            var entry = new ZipEntry(backupPart.Name);
            entry.CompressionMethod = CompressionMethod.Deflated;

            // The index comes from the running counter, starting at the value the caller passed
            // in.
            entry.ZipFileIndex = zipEntryCounter;
            zOut.PutNextEntry(entry);

            try {
                // Each part's stream is created on the thread pool by invoking its delegate, then
                // copied directly into the zip output and disposed when the try block ends.
                using var assetStream =
                    Task.Run(() => backupPart.GetStreamDelegate().Invoke(), ct).GetAwaiter().GetResult();
                assetStream.CopyTo(zOut);
            } catch (Exception e) {
                // Any failure while opening or copying a part is rethrown with the part name,
                // keeping the original as the inner exception. Later parts are then not written.
                throw new Exception($"Error during concern backup of part {backupPart.Name}", e);
            }

            // Flushes after each part so its compressed data is pushed to the underlying stream
            // before the next entry begins.
            zOut.Flush();

            zipEntryCounter++;
        }
    }

    /// <summary>
    /// Explicit interface member that forwards to the static method, so the same table lists serve
    /// both callers that hold the interface and static callers such as CheckIfTableExist.
    /// </summary>
    string[] IColibriDatabaseHelper.BackupTableOrder(int databaseVersion)
        => BackupTableOrder(databaseVersion);

    /// <summary>
    /// Returns the list of backup table names for a database schema version. The thresholds are
    /// tested from the newest down, and the first match wins: above 62, 61 to 62, 28 to 60, 17 to
    /// 27, exactly 16, and 15 or below, which includes zero and negative numbers. For example, 61
    /// returns the second list and 324 returns the first. Each call allocates a new array, so
    /// callers may change the result freely.
    /// </summary>
    public static string[] BackupTableOrder(int databaseVersion)
    {
        // Newest list, the only one with sysdiagrams and Status. It has no Item, Item_Ingredient
        // or Supplier_Item, and adds brand, design, job, pricing and collection tables.
        // CheckIfTableExist uses this list alone.
        if (62 < databaseVersion) {
            return new[] {
                "sysdiagrams",
                "Status",
                "ColibriUser",
                "ColibriUserGroup",
                "ColibriUserGroup_User",
                "Role",
                "ColibriUserGroup_Role",
                "Role_Permission",
                "ColibriUsage",
                "SharedBlob",
                "Folder",
                "Brand",
                "UserGroup_Folder",
                "ColibriUserGroupLabel",
                "Sample",
                "SolidRecipe",
                "Folder_Sample",
                "Brand_Sample",
                "Result",
                "Sample_Spectrum",
                "Sample_Spectrum_Ext",
                "SpectrumConditions",
                "Spectrum",
                "Supplier",
                "Ingredient",
                "IngredientCalibration",
                "OpticalData",
                "Viscosity",
                "ExpertKey",
                "Ingredient_ExpertKey",
                "ExpertOption",
                "ExpertOption_ExpertKey",
                "ExpertGroup",
                "ExpertGroup_ExpertOption",
                "ColorantSet",
                "ColorantSet_Ingredient",
                "ColorantSet_ExpertGroup",
                "SubIndustry_ColorantSet",
                "Slot",
                "PropertyType",
                "PropertyEnumeration",
                "Property",
                "Sample_Limits",
                "IngredientComposition",
                "Ingredient_UserGroup_Price",
                "CanData",
                "Folder_CanData",
                "ProductionData",
                "Dispenser",
                "Dispenser_ColorantSet",
                "Dispenser_Ingredient",
                "Translation",
                "ChangeLog",
                "Image",
                "ImageRelation",
                "Design",
                "Design_Sample",
                "Design_Result",
                "Design_Job",
                "Artwork",
                "Artwork_Sample",
                "Artwork_Result",
                "Measurement_Point",
                "Feasibility",
                "LDAPConfig",
                "CounterID",
                "ReportSettings",
                "Folder_ReportSettings",
                "ReportSettingsRelation",
                "ProductTemplate",
                "SequentialGroup",
                "ColibriCollection",
                "ColibriCollectionItem",
                "ColibriCollectionProductTemplate",
                "ColibriTaskEvent",
                "ColibriTask",
                "CanData_Binder",
                "ColorQuality",
                "JobSequence",
                "JobSubstrate",
                "JobSequenceEvaluation",
                "JobSequenceMetaData",
                "JobEvaluation",
                "JobSettings",
                "JobLimit",
                "JobCondition",
                "JobMeasurement",
                "JobMeasurementData",
                "JobMeasurementEvaluation",
                "JobMeasurementMetaData",
                "ColorStandard",
                "CustomAttribute",
                "JobMeasurementRecipe",
                "JobRecipeIngredient",
                "JobTargetImage",
                "PatchesChart",
                "Patch",
                "IngredientCombiList",
                "IngredientCombiListColorGroupCombiCollection",
                "IngredientCombiListIngredientCombiCollection",
                "Settings",
                "AniloxRoller",
                "ThicknessDefinition",
                "License",
                "ColorQualityReportTemplate",
                "PropertyEnumerationTranslation",
                "CanPrice",
                "CanSizeIngredientPrice",
                "CollectionShadeLookup",
                "DealerMargin",
                "DealerUserGroup",
                "DealerUserGroupUser",
                "PriceGroup",
                "PriceRangeLookup",
                "PriceList",
                "PriceListColibriUserGroup",
                "DealerMarginColibriUserGroup",
                "IngredientPrice",
                "DataByColorantSet",
                "AbsorbencyDefinition",
                "PropertyEnumerationUserGroup",
                "PropertyTypeUserGroup"
            };
        }

        // Versions 61 and 62. The Role and ColibriUserGroup_Role tables replace the group type
        // tables, and Item, Item_Ingredient and Supplier_Item are still listed.
        if (60 < databaseVersion) {
            return new[] {
                "ColibriUser",
                "ColibriUserGroup",
                "ColibriUserGroup_User",
                "Role",
                "ColibriUserGroup_Role",
                "Role_Permission",
                "SharedBlob",
                "Folder",
                "UserGroup_Folder",
                "Sample",
                "SolidRecipe",
                "Folder_Sample",
                "Result",
                "Sample_Spectrum",
                "SpectrumConditions",
                "Spectrum",
                "Ingredient",
                "IngredientCalibration",
                "OpticalData",
                "Viscosity",
                "Item",
                "Item_Ingredient",
                "Supplier",
                "Supplier_Item",
                "ExpertKey",
                "Ingredient_ExpertKey",
                "ExpertOption",
                "ExpertOption_ExpertKey",
                "ExpertGroup",
                "ExpertGroup_ExpertOption",
                "ColorantSet",
                "ColorantSet_Ingredient",
                "ColorantSet_ExpertGroup",
                "SubIndustry_ColorantSet",
                "Slot",
                "PropertyType",
                "PropertyEnumeration",
                "Property",
                "Sample_Limits",
                "IngredientComposition",
                "Ingredient_UserGroup_Price",
                "CanData",
                "Folder_CanData",
                "ProductionData",
                "Dispenser",
                "Dispenser_ColorantSet",
                "Dispenser_Ingredient",
                "Translation",
                "ChangeLog",
                "CounterID"
            };
        }

        // Versions 28 to 60. This list matches the one for 61 and 62 except that SharedBlob is
        // absent.
        if (27 < databaseVersion) {
            return new[] {
                "ColibriUser",
                "ColibriUserGroup",
                "ColibriUserGroup_User",
                "Role",
                "ColibriUserGroup_Role",
                "Role_Permission",
                "Folder",
                "UserGroup_Folder",
                "Sample",
                "SolidRecipe",
                "Folder_Sample",
                "Result",
                "Sample_Spectrum",
                "SpectrumConditions",
                "Spectrum",
                "Ingredient",
                "IngredientCalibration",
                "OpticalData",
                "Viscosity",
                "Item",
                "Item_Ingredient",
                "Supplier",
                "Supplier_Item",
                "ExpertKey",
                "Ingredient_ExpertKey",
                "ExpertOption",
                "ExpertOption_ExpertKey",
                "ExpertGroup",
                "ExpertGroup_ExpertOption",
                "ColorantSet",
                "ColorantSet_Ingredient",
                "ColorantSet_ExpertGroup",
                "SubIndustry_ColorantSet",
                "Slot",
                "PropertyType",
                "PropertyEnumeration",
                "Property",
                "Sample_Limits",
                "IngredientComposition",
                "Ingredient_UserGroup_Price",
                "CanData",
                "Folder_CanData",
                "ProductionData",
                "Dispenser",
                "Dispenser_ColorantSet",
                "Dispenser_Ingredient",
                "Translation",
                "ChangeLog",
                "CounterID"
            };
        }

        // Versions 17 to 27. ColibriUserGroupType, User_Role, ColibriUserGroupType_Role and
        // Permission appear instead of the Role tables, and there is no
        // Ingredient_UserGroup_Price, no Dispenser tables and no CounterID.
        if (16 < databaseVersion) {
            return new[] {
                "ColibriUserGroupType",
                "ColibriUser",
                "User_Role",
                "ColibriUserGroup",
                "ColibriUserGroup_User",
                "Folder",
                "UserGroup_Folder",
                "Sample",
                "SolidRecipe",
                "Folder_Sample",
                "Result",
                "Sample_Spectrum",
                "SpectrumConditions",
                "Spectrum",
                "Ingredient",
                "IngredientCalibration",
                "OpticalData",
                "Viscosity",
                "Item",
                "Item_Ingredient",
                "Supplier",
                "Supplier_Item",
                "ExpertKey",
                "Ingredient_ExpertKey",
                "ExpertOption",
                "ExpertOption_ExpertKey",
                "ExpertGroup",
                "ExpertGroup_ExpertOption",
                "ColorantSet",
                "ColorantSet_Ingredient",
                "ColorantSet_ExpertGroup",
                "SubIndustry_ColorantSet",
                "ColibriUserGroupType_Role",
                "Permission",
                "Slot",
                "PropertyType",
                "PropertyEnumeration",
                "Property",
                "Sample_Limits",
                "IngredientComposition",
                "CanData",
                "Folder_CanData",
                "ProductionData",
                "Translation",
                "ChangeLog"
            };
        }

        // Version 16 only. This matches the 17 to 27 list without PropertyEnumeration.
        if (15 < databaseVersion) {
            return new[] {
                "ColibriUserGroupType", "ColibriUser", "User_Role", "ColibriUserGroup", "ColibriUserGroup_User",
                "Folder",
                "UserGroup_Folder",
                "Sample", "SolidRecipe", "Folder_Sample", "Result", "Sample_Spectrum", "SpectrumConditions",
                "Spectrum", "Ingredient", "IngredientCalibration",
                "OpticalData", "Viscosity", "Item", "Item_Ingredient", "Supplier", "Supplier_Item", "ExpertKey",
                "Ingredient_ExpertKey", "ExpertOption", "ExpertOption_ExpertKey",
                "ExpertGroup", "ExpertGroup_ExpertOption", "ColorantSet", "ColorantSet_Ingredient",
                "ColorantSet_ExpertGroup", "SubIndustry_ColorantSet",
                "ColibriUserGroupType_Role", "Permission", "Slot", "PropertyType", "Property",
                "Sample_Limits", "IngredientComposition", "CanData", "Folder_CanData", "ProductionData", "Translation",
                "ChangeLog"
            };
        }

        // Fallback for version 15 and below: 31 tables ending with SubIndustry_ColorantSet, with
        // no group type, permission, slot, property or translation tables.
        return new[] {
            "ColibriUser", "User_Role", "ColibriUserGroup", "ColibriUserGroup_User", "Folder", "UserGroup_Folder",
            "Sample", "SolidRecipe", "Folder_Sample", "Result", "Sample_Spectrum", "SpectrumConditions", "Spectrum",
            "Ingredient", "IngredientCalibration",
            "OpticalData", "Viscosity", "Item", "Item_Ingredient", "Supplier", "Supplier_Item", "ExpertKey",
            "Ingredient_ExpertKey", "ExpertOption", "ExpertOption_ExpertKey",
            "ExpertGroup", "ExpertGroup_ExpertOption", "ColorantSet", "ColorantSet_Ingredient",
            "ColorantSet_ExpertGroup", "SubIndustry_ColorantSet"
        };
    }

    #region Database Creation

    /// <summary>
    /// Builds a ColibriDatabaseConnection from the read-only connection description through the
    /// factory and delegates. Like the overload it calls, it reports failure by returning the
    /// exception rather than throwing it.
    /// </summary>
    public Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection,
        bool withInitialData,
        bool withVersionStatus,
        bool withIndustry,
        DboSchemaVersionInfo dboSchemaVersionInfo)
    {
        ColibriDatabaseConnection lB = connectionFactory.Create(dbConnection);

        return CreateNewDatabase(lB, withInitialData, withVersionStatus, withIndustry, dboSchemaVersionInfo);
    }

    /// <summary>
    /// Returns null on success; otherwise it logs and returns the caught exception, so every caller
    /// must check the result. The steps run in this order: drop and create the catalog (and create
    /// a login for SQL authentication), wait until the new catalog answers, add the database user,
    /// check the server version, run schema and procedure scripts, run optimization scripts, insert
    /// data rows, and finally run the concern upgrade. A failure at any step skips the rest.
    /// </summary>
    public Exception CreateNewDatabase(ColibriDatabaseConnection lb,
        bool withInitialData,
        bool withVersionStatus,
        bool withIndustry,
        DboSchemaVersionInfo dboSchemaVersionInfo)
    {
        try {
            var str = new StringBuilder();
            // The catalog name is escaped as a quoted literal in the existence check and as a
            // bracketed identifier in DROP and CREATE. For example, a name O'Hare becomes
            // 'O''Hare' in the check, and a]b becomes [a]]b].
            str.Append("IF EXISTS (SELECT * FROM master..sysdatabases WHERE Name = '");
            str.Append(EscapeSqlLiteral(lb.Catalog));
            str.Append("') \n ");
            str.Append("BEGIN \n ");
            str.Append("DROP DATABASE [");
            str.Append(EscapeSqlIdentifier(lb.Catalog));
            str.Append("] \n ");
            str.Append("END \n ");
            str.Append("CREATE DATABASE [");
            str.Append(EscapeSqlIdentifier(lb.Catalog));
            str.Append("] \n");
            // add this line to match db collation Latin1_General_CI_AS and avoid system error messages
            // like 'cannot resolve the collation conflict between "Latin1_General_CI_AI" and ...
            // we use Latin1_General_CI_AS as collation only when upgrading from v3.08 to newer via bacpac
            str.Append("COLLATE Latin1_General_CI_AS\n");
            // For SQL authentication the same batch also creates the server login if it is
            // missing, using the decrypted password with CHECK_POLICY OFF. With a trusted
            // connection, no login or database user is created.
            if (!lb.GetConnectionType().IsTrustedSqlConnection) {
                str.Append("if not exists (select * from master.dbo.syslogins where loginname = N'");
                str.Append(EscapeSqlLiteral(lb.SqlUserId) + "') \n ");
                str.Append("BEGIN \n ");
                str.Append("CREATE LOGIN [");
                str.Append(EscapeSqlIdentifier(lb.SqlUserId) + "]");
                str.Append(" WITH PASSWORD = N'");
                str.Append(EscapeSqlLiteral(lb.SqlDecryptedPassword));
                str.Append("', CHECK_POLICY = OFF \n ");
                str.Append("END \n ");
                str.Append(" ");
            }

            // Fix for Cause: CheckConnection fails causing connection pooling error, restore fails
            // do not pool this connection, because we want to drop pools in the next line of code.  
            var sqlConnectionStringBuilder =
                new SqlConnectionStringBuilder(lb.ConnectionStringPrivileged);

            // The batch runs against master because the target catalog may not exist yet, and a
            // connection to it would block the DROP.
            sqlConnectionStringBuilder.InitialCatalog =
                "master";

            // This first connection uses the privileged connection string and is disposed right
            // after the single batch runs.
            using (var sqlCon1 = new SqlConnection(sqlConnectionStringBuilder.ConnectionString)) {
                using (var sqlCmd = new SqlCommand(str.ToString(), sqlCon1)) {
                    sqlCon1.Open();
                    sqlCmd.CommandTimeout = sqlTimeout;
                    sqlCmd.ExecuteNonQuery();
                }
            }

            //Wait until DB is created
            var numberTries = 0;
            // Polls up to 100 times with 100 ms pauses, about ten seconds plus the time spent
            // checking. Running out of tries is only logged and the method carries on, so a
            // catalog that is still unreachable shows up as a failure in a later step, which is
            // then returned.
            while (!databaseConnectionService.CheckConnection(lb, true)) {
                numberTries++;
                if (numberTries >= 100) {
                    log.ErrorFormat("CheckConnection failed {0} times: cannot verify dataBase {1} creation",
                        numberTries, lb.Catalog);
                    break;
                }

                Thread.Sleep(100);
            }

            // A second privileged connection, left open for every remaining schema and data step;
            // all scripts below run on it without a transaction.
            using (var con = new SqlConnection(lb.ConnectionStringPrivileged)) {
                con.Open();

                if (!lb.GetConnectionType().IsTrustedSqlConnection) {
                    //as we need this user only to create the database, it can be deleted at the end of this function
                    using (var createUserTry1 =
                           new SqlCommand(
                               $"EXEC sp_adduser N'{EscapeSqlLiteral(lb.SqlUserId)}', N'{EscapeSqlLiteral(lb.SqlUserId)}', 'db_owner'",
                               con)) {
                        // sp_adduser maps the login created above to a database user of the same
                        // name in the db_owner role. It runs only for SQL authentication, matching
                        // the login creation step.
                        createUserTry1.CommandTimeout = sqlTimeout;
                        createUserTry1.ExecuteNonQuery();
                    }

                    log.InfoFormat("User {0} created", lb.SqlUserId);
                }

                // Reads the compatibility level and the version string through the EF6 repository.
                // Task.Run(...).Result wraps any failure in an AggregateException, which the outer
                // catch then returns.
                var sp = objectFactory.Create<InfrastructureEf6Repository>();
                var version = Task.Run(() => sp.GetSqlServerCompatibilityLevelAsync(lb))
                    .Result;
                var ver = Task.Run(() => sp.GetSqlServerVersionStringAsync(lb))
                    .Result;
                var (isSqlVersionCorrect, errorMessage) = objectFactory.Create<SqlServerVersionCheck>()
                    .GetSqlVersionInfo(version, ver);
                // An unsupported server stops creation before any table is made. The catalog
                // already exists at this point, and the InvalidSqlServerException is logged again
                // and returned by the outer catch.
                if (!isSqlVersionCorrect) {
                    log.InfoFormat("SQL server version for '{0}' is not compatible: '{1}'", lb.DisplayName,
                        errorMessage);
                    throw new InvalidSqlServerException(errorMessage);
                }

                // Chooses the script set. If dboSchemaVersionInfo is null, the lifted comparison
                // yields false and the current schema scripts run; CreateDatabaseBacpac relies on
                // this by passing null. Only a known version at or below
                // BacpacThresholdVersionNumber gets the fixed 324 schema and 457 procedure
                // scripts.
                if (dboSchemaVersionInfo?.ColibriDboVersion <=
                    DatabaseVersionConstants.BacpacThresholdVersionNumber) {
                    //ATTENTION: DataBase Version must(!) be set BEFORE creating tables, because many db triggers don't update modificationDate if version older than v3.48
                    RunCommands(con, DbRessourceManager.Schema324Stream);
                    //to fill DB with some initial data
                    //3.48 introduced a typed Property table -> necessary to run SP_Schema_468.sql , too
                    RunCommands(con, DbRessourceManager.StoredProcedures457Stream);
                } else {
                    //to create tables, functions and indices
                    RunCommands(con, DbRessourceManager.SchemaStream);
                    //to fill DB with some initial data
                    RunCommands(con, DbRessourceManager.StoredProceduresStream);
                }

                // The optimization script runs with a timeout factor of 2, and any failure is only
                // logged, so creation still succeeds without it.
                try {
                    //now create the indices
                    //if this command fails due to long execution time, Colibri itself and general functionality would still work
                    RunCommands(con, DbRessourceManager.OptimizationStream, 2);
                } catch (Exception e) {
                    //for now this info is just cosmetic
                    log.Info("DATABASE_OPTIMIZATION_FAILED", e);
                }

                //adding database version information
                FillInitData(con, InitialData.GetDatabaseInfo(), null);

                // Version status rows are built from dboSchemaVersionInfo, which may be null on
                // this path.
                if (withVersionStatus) {
                    FillInitData(con, InitialData.GetVersionStatus(dboSchemaVersionInfo), null);
                }

                // Industry rows are inserted in three steps: industries, then sub-industries, then
                // the table that links them.
                if (withIndustry) {
                    FillInitData(con, InitialData.GetIndustry(), null);
                    FillInitData(con, InitialData.GetSubIndustry(), null);
                    FillInitData(con, InitialData.GetIndustry_SubIndustry(), null);
                }

                //fill basic data
                if (withInitialData) {
                    // Basic data is inserted in this fixed order on the same open connection. Each
                    // call hands its script set to sqlScriptRunner, and a failure in any of them
                    // ends creation and is returned.
                    FillInitData(con, InitialData.GetRole(), null);
                    FillInitData(con, InitialData.GetRole_Permission(), null);
                    FillInitData(con, InitialData.GetColibriUser(), null);
                    FillInitData(con, InitialData.GetColibriUserGroup(), null);
                    FillInitData(con, InitialData.GetColibriUserGroup_User(), null);
                    FillInitData(con, InitialData.GetColibriUserGroup_Role(), null);
                    FillInitData(con, InitialData.GetSlotSpectrumConditions(), null);
                    FillInitData(con, InitialData.GetSlot(), null);
                    FillInitData(con, InitialData.GetStatus(), null);
                    FillInitData(con, InitialData.GetRootFolders(), null);
                    FillInitData(con, InitialData.GetSettingsData(), null);
                    FillInitData(con, InitialData.CounterId, null);
                    //adding custom init data if set in UserDbCommand.Initialize(xy)
                    FillInitData(con, InitialData.GetCustomInitData(), null);
                    FillInitData(con, InitialData.GetReportSettings(), null);
                    FillInitData(con, InitialData.GetImage(), null);
                    FillInitData(con, InitialData.GetImageRelation(), null);
                }
            }

            // Runs after the privileged connection has been disposed. It passes lb as the
            // read-only connection, and any failure reaches the outer catch wrapped in an
            // AggregateException.
            WriteDatabaseForConcerns(lb);

            // A null result is how callers such as CreateDatabase and CreateDatabaseBacpac
            // recognise success.
            return null;
        } catch (Exception e) {
            log.Error("CreateNewDatabase failed.", e);
            return e;
        }
    }

    /// <summary>
    /// Convenience overload that runs the scripts without a transaction.
    /// </summary>
    public void FillInitData(SqlConnection con, IEnumerable<string> arrComm, int? timeOutFactor)
        => FillInitData(con, arrComm, null, timeOutFactor);

    /// <summary>
    /// Delegates entirely to sqlScriptRunner. A null timeOutFactor is passed through unchanged, and
    /// trans, when given, must belong to con.
    /// </summary>
    public void FillInitData(SqlConnection con, IEnumerable<string> arrComm,
        SqlTransaction? trans, int? timeOutFactor)
    {
        sqlScriptRunner.ExecuteScripts(con, arrComm, trans, timeOutFactor);
    }

    /// <summary>
    /// Overload used by the restore path. Version status rows are always written, and the industry
    /// and initial data flags both follow withInitialData. For example, false still writes the
    /// database info and version status rows but no industries, users, roles or folders.
    /// </summary>
    public Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection,
        bool withInitialData, DboSchemaVersionInfo dboSchemaVersionInfo) //used by backup/restore
    {
        return CreateNewDatabase(dbConnection, withInitialData, true, withInitialData, dboSchemaVersionInfo);
    }

    #endregion

    #region Database Restore

    /// <summary>
    /// Adapts the IProgress-based overload to a BackgroundWorker. Only reports with defined
    /// progress are forwarded, bgWorker may be null, and the run uses CancellationToken.None, so it
    /// cannot be cancelled. Progress&lt;T&gt; invokes the callback on the synchronization context
    /// captured here, or on the thread pool if there is none.
    /// </summary>
    public void RestorePostprocessing(BackgroundWorker bgWorker, IReadonlyColibriDbConnection colibriDbConnection,
        DboSchemaVersionInfo fromDbVersion)
    {
        var progress = new Progress<ProgressInformation>(p => {
            if (p.HasProgressDefined()) {
                bgWorker?.ReportProgress(p.CurrentProgress, p.LogEntry);
            }
        });

        RestorePostprocessing(colibriDbConnection, fromDbVersion, progress, CancellationToken.None);
    }

    /// <summary>
    /// Finishes a restore on the already filled database. fromDbVersion must not be null, so a zip
    /// backup without a Version entry ends here with an ArgumentNullException. It then inserts
    /// users, groups and slots, runs usp_SetDiscriminator, replays every numbered update script
    /// above the backup's schema version, and runs the bacpac migration; a migration failure is
    /// logged and rethrown.
    /// </summary>
    public void RestorePostprocessing(IReadonlyColibriDbConnection colibriDbConnection,
        DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(fromDbVersion, nameof(fromDbVersion));
        // Uses the normal, not the privileged, connection string both for the SqlConnection and
        // for the connection passed to the migration runner.
        string connectionString = colibriDbConnection.ConnectionString;
        using (var con = new SqlConnection(connectionString)) {
            con.Open();
            //from 62 to higher-> these tables are enriched with initial data
            //FIRST create user, than any folder
            FillInitData(con, InitialData.GetColibriUser(), null);
            // Groups, spectrum conditions and slots are inserted after users, following the order
            // the comment above requires; all run on this connection without a transaction.
            FillInitData(con, InitialData.GetColibriUserGroup(), null);
            FillInitData(con, InitialData.GetSlotSpectrumConditions(), null);
            FillInitData(con, InitialData.GetSlot(), null);
            // The discriminator procedure runs after the rows above are in place and before any
            // update script.
            FillInitData(con, new List<string> { "exec usp_SetDiscriminator" }, null);

            // Replays update scripts from SchemaVersion + 1 up to 324 inclusive. For example, a
            // backup at schema 320 runs scripts 321, 322, 323 and 324, and a backup at 324 or
            // above runs none. Each iteration reports the same numeric progress values; only the
            // script name changes.
            for (int v = fromDbVersion.SchemaVersion + 1; v <= 324; v++) {
                progress?.Report(new ProgressInformation($"Colibri_{v}.sql", ProgressInfoType.Ok, 0, 95, 100));
                // A null stream means there is no script for that version, and the version is
                // skipped without logging.
                Stream updateSchemaStream = legacySqlScriptLoader.GetLegacyUpdateScript(v);
                if (updateSchemaStream != null) {
                    log.InfoFormat("Executing schema version migration '{0}'.", v);
                    // The stream is split into separate commands by the script reader and then run
                    // on the open connection.
                    IReadOnlyCollection<string> updateSchemaCommands =
                        sqlScriptReader.ReadStreamIntoSqlScripts(updateSchemaStream);
                    FillInitData(con, updateSchemaCommands, null);
                }
            }

            try
            {
                log.Debug("Bacpac migrate during restore.");
                // Builds a fresh ColibriDatabaseConnection from the same connection string for the
                // migration runner. The runner works while this method's SqlConnection is still
                // open.
                ColibriDatabaseConnection colibriDatabaseConnection = connectionFactory.CreateFromConnectionString(connectionString);
                Task<Tuple<bool, string>> migrateTask = Task.Run(
                    () => bacPacMigrationRunner.MigrateAsync(colibriDatabaseConnection, progress, ct), ct);
                // GetAwaiter().GetResult() rethrows the runner's own exception. A false result is
                // turned into an Exception carrying the runner's error text, so both kinds of
                // failure reach the catch below.
                var (migrationResult, errorText) = migrateTask.GetAwaiter().GetResult();
                if (!migrationResult)
                {
                    throw new Exception(errorText);
                }
            }
            catch (Exception e)
            {
                // Every migration failure is logged and rethrown unchanged; the open connection is
                // still disposed by the enclosing using block.
                log.Error("bacpac migrate failed.", e);
                throw;
            }
        }
    }

    public async Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection,
        string filePath, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        // The restore flag is set before the runner starts, and the finally block clears it after
        // success, failure or cancellation alike.
        userDbConnection.SetRestoreInProgress(true);
        try {
            // ConfigureAwait(false) lets the rest of the method, including the flag reset, run
            // without returning to the caller's context.
            return await bacPacRestoreRunner
                .DoRestoreAsync(dbConnection, filePath, progress, ct)
                .ConfigureAwait(false);
        } finally {
            userDbConnection.SetRestoreInProgress(false);
        }
    }

    /// <summary>
    /// Delegates the permission check directly, without touching the restore flag.
    /// </summary>
    public Task<Tuple<bool, string>> BacPacRestorePermissionCheckAsync(
        IReadonlyColibriDbConnection dbConnection,
        CancellationToken ct = default)
        => bacPacRestoreChecker.RestorePermissionCheckAsync(dbConnection, ct);


    /// <summary>
    /// Same as the file path overload, but restores from a stream, which the runner reads.
    /// </summary>
    public async Task<Tuple<bool, string>> BacPacRestoreAsync(
        IReadonlyColibriDbConnection dbConnection,
        Stream stream,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default)
    {
        userDbConnection.SetRestoreInProgress(true);
        try {
            return await bacPacRestoreRunner
                .DoRestoreAsync(dbConnection, stream, progress, ct)
                .ConfigureAwait(false);
        } finally {
            userDbConnection.SetRestoreInProgress(false);
        }
    }

    /// <summary>
    /// Runs the bacpac migration runner on an existing database while the restore flag is set,
    /// clearing the flag in finally. The migration runner is not given fromDbVersion.
    /// </summary>
    public async Task<Tuple<bool, string>> BacPacUpgradeAsync(
        IReadonlyColibriDbConnection dbConnection,
        DboSchemaVersionInfo fromDbVersion,
        IProgress<ProgressInformation> progress,
        CancellationToken ct = default)
    {
        userDbConnection.SetRestoreInProgress(true);
        try {
            return await bacPacMigrationRunner
                .MigrateAsync(dbConnection, progress, ct)
                .ConfigureAwait(false);
        } finally {
            userDbConnection.SetRestoreInProgress(false);
        }
    }

    /// <summary>
    /// Restores from a zip backup into a newly created catalog. Open sessions on the catalog are
    /// killed, the database is rebuilt without initial data, each zip entry is applied in stored
    /// order, and RestorePostprocessing then upgrades the result. A creation failure is rethrown,
    /// and the restore flag is cleared in every case.
    /// </summary>
    public void CreateDatabase(Stream backupStream, IReadonlyColibriDbConnection dbConnection,
        DboSchemaVersionInfo dboSchemaVersionInfo)
    {
        userDbConnection.SetRestoreInProgress(true);
        try {
            // Ends other sessions on the catalog so the DROP DATABASE in CreateNewDatabase is not
            // blocked by open connections.
            KillSqlProcesses(dbConnection);
            log.Info("CreateDatabase " + dbConnection.Server + " " + dbConnection.Catalog);
            // The restore overload with withInitialData false writes version status rows but no
            // industries or initial data, leaving the tables free for backup content.
            Exception exception = CreateNewDatabase(dbConnection, false, dboSchemaVersionInfo);
            if (exception == null) {
                try {
                    var zipInputStream = new ZipInputStream(backupStream);
                    DboSchemaVersionInfo? fromDbVersion = null;
                    ZipEntry zipEntry;
                    // Entries are processed one after another from the shared ZipInputStream;
                    // GetNextEntry moves the stream to the next entry's data.
                    while ((zipEntry = zipInputStream.GetNextEntry()) != null) {
                        // The Version entry sets the schema and procedure versions for
                        // RestorePostprocessing. If there are several, the last one wins; if there
                        // is none, fromDbVersion stays null.
                        if (zipEntry.Name == "Version") {
                            BackupInfo versionInfo = new BackupInfo(zipInputStream, log);
                            fromDbVersion =
                                new DboSchemaVersionInfo(versionInfo.DatabaseSchemaVersion,
                                    versionInfo.DatabaseProceduresVersion);
                        } else {
                            log.Info("ZipEntry: " + zipEntry.Name);
                            // Concern services get the first chance at each entry. Only entries
                            // they decline are read as an XML DataSet and written as a table.
                            if (TryHandleZipEntryForConcerns(zipEntry.Name, zipInputStream)) {
                                log.DebugFormat("Entry '{0}' was successfully handled in concerns.", zipEntry.Name);
                            } else {
                                var dataSetToRestore = new DataSet();
                                // ReadXml reads from the current entry's data, and the DataSet's
                                // first table names the destination table in WriteBackupData.
                                dataSetToRestore.ReadXml(zipInputStream);
                                WriteBackupData(dataSetToRestore, dbConnection.ConnectionString);
                            }
                        }
                    }

                    zipInputStream.Close();
                    // Passes a null BackgroundWorker, so postprocessing progress is not reported
                    // to anyone.
                    RestorePostprocessing(null, dbConnection, fromDbVersion);
                } catch (Exception e) {
                    // Errors from reading or writing entries, or from postprocessing, are logged
                    // and rethrown with their original stack trace.
                    log.Error(e);
                    throw;
                }
            } else {
                throw exception;
            }
        } finally {
            userDbConnection.SetRestoreInProgress(false);
        }
    }

    /// <summary>
    /// Wraps the current zip entry as a backup part and asks a newly resolved
    /// IAllConcernsRestoreService whether it handled it. The part exposes the shared
    /// ZipInputStream, so the service reads from the current entry's position. The call blocks, and
    /// a failure is rethrown as the original exception.
    /// </summary>
    private bool TryHandleZipEntryForConcerns(string name, ZipInputStream zipInputStream)
    {
        return Task.Run(() =>
                objectFactory.Create<IAllConcernsRestoreService>().TryHandleAsync(
                    new ZipEntryBackupPart(name, zipInputStream)))
            .GetAwaiter()
            .GetResult();
    }


    /// <summary>
    /// Builds a connection to master from explicit server settings, passing the user id and
    /// password twice to the factory. The inner overload opens, closes and disposes this
    /// connection.
    /// </summary>
    public void KillSqlProcesses(string serverName,
        string userId, string password, string databaseName, DatabaseConnectionTypeSafe connectionType, bool encrypt,
        bool trustServerCertificate)
    {
        var con = new SqlConnection(connectionFactory.Create(serverName, "master",
                connectionType, userId, password, userId, password, encrypt, trustServerCertificate, null, null)
            .ConnectionString);

        KillSqlProcesses(con, databaseName);
    }

    /// <summary>
    /// Connects with the database's own connection string and targets its catalog name.
    /// </summary>
    public void KillSqlProcesses(IReadonlyColibriDbConnection dbConnection)
    {
        using var con = new SqlConnection(dbConnection.ConnectionString);
        KillSqlProcesses(con, dbConnection.Catalog);
    }

    /// <summary>
    /// Finds every session attached to the named database through sysprocesses and issues KILL for
    /// each one. The KILL commands go through a second connection because the first is busy with
    /// the open reader. Only SqlException is caught and logged; the finally block always closes
    /// both connections, clears their pools and then every pool in the process, so pooled
    /// connections to the dropped database are not reused.
    /// </summary>
    public void KillSqlProcesses(SqlConnection con, string databaseName)
    {
        var sqlStm =
            "select spid " +
            "from 	master..sysprocesses a, master..sysdatabases b " +
            "where " +
            "	a.dbid = b.dbid and" +
            "	b.name = @databaseName ";

        Microsoft.Data.SqlClient.SqlConnection con2 = new SqlConnection(con.ConnectionString);

        try {
            if (ConnectionState.Open != con.State) {
                con.Open();
            }

            con2.Open();

            var selectCommand = new SqlCommand(sqlStm, con) { CommandTimeout = sqlTimeout };
            // A null database name is sent as DBNull; b.name = NULL is never true in SQL, so
            // nothing is killed.
            selectCommand.Parameters.AddWithValue("@databaseName", (object)databaseName ?? DBNull.Value);
            SqlDataReader reader = selectCommand.ExecuteReader();
            while (reader.Read()) {
                // sysprocesses.spid is a smallint, hence GetInt16.
                DbCommand sComm = new SqlCommand("KILL " + reader.GetInt16(0), con2);
                sComm.CommandTimeout = sqlTimeout;
                sComm.ExecuteNonQuery();
            }

            reader.Close();
            con.Close();
            con2.Close();
        } catch (SqlException e) {
            log.Error("KillSqlProcesses failed.", e);
        } finally {
            con.Close();
            con2.Close();
            // ClearAllPools discards every pooled connection in the process, not just those for
            // this database.
            SqlConnection.ClearPool(con);
            SqlConnection.ClearPool(con2);
            SqlConnection.ClearAllPools();
            con.Dispose();
            con2.Dispose();
        }
    }

    /// <summary>
    /// Checks the name against the newest backup list (324 is above 62) without querying the
    /// database. The comparison ignores case, so "sample" matches Sample. tableName must not be
    /// null.
    /// </summary>
    public bool CheckIfTableExist(string tableName)
    {
        //sqleditor implemented tables need usp and "special" functions in this helper class
        //special tables will be ignored for restore and excluded from backup
        var backupTables = BackupTableOrder(324);
        return backupTables.Any(t => t.ToUpper() == tableName.ToUpper());
    }

    /// <summary>
    /// Defaults to trying SqlBulkCopy first.
    /// </summary>
    public void WriteBackupData(DataSet tableDsToRestore, string connectionString)
        => WriteBackupData(tableDsToRestore, connectionString, true);

    /// <summary>
    /// Writes the first table of the DataSet into the table with the same name. Before writing, it
    /// adjusts the data to the current schema by filling defaults, replacing NaN, renaming columns
    /// and dropping columns. It then tries a bulk copy with a table lock and, on failure or when
    /// tryBulkCopy is false, falls back to the insert, update and delete stored procedures. Some
    /// older shapes of PropertyType, Property and ColorQuality are skipped without writing
    /// anything.
    /// </summary>
    public void WriteBackupData(DataSet tableDsToRestore, string connectionString, bool tryBulkCopy)
    {
        DataTable tableToRestore = tableDsToRestore.Tables[0];
        string tableName = tableToRestore.TableName;
        string zipEntryName = tableName;
        // The ZipEntryName extended property only changes the name used in log messages; the
        // destination is always the DataTable's own name.
        if (tableDsToRestore.ExtendedProperties.Contains("ZipEntryName")) {
            zipEntryName =
                (string)tableDsToRestore.ExtendedProperties["ZipEntryName"];
        }

        log.Debug("restore --> " + tableName + "(" + tableToRestore.Rows.Count + " rows)");

        //3.66 legacy: too long default value for an int column: causes truncation of value->SET rectified value
        if (tableName.Equals("CanData")) {
            // Reads the live CanData schema from the database and can add columns to the in-memory
            // table, so it needs connectionString to reach the target database.
            FixNotNullWithDefaultValues4Table(connectionString, tableToRestore);
        }

        //in database it is not allowed to have NaN in double or DBNull in string columns causes error->set those values to default
        if (tableName.Equals("Sample") || tableName.Equals("Sample_Limits") || tableName.Equals("ProductionData")) {
            // Replaces null strings in non-nullable columns and NaN doubles before writing.
            RemoveNaNAndNullFromTable(tableToRestore);
        }

        if (tableName.Equals("SolidRecipe")) {
            // Every NaN in SolidRecipe becomes -1. The rename at index 18 applies only when the
            // table has more than 18 columns and that column is spelled isFixed.
            RemoveNaNfromSolidRecipeTable(tableToRestore);
            if (tableToRestore.Columns.Count > 18 &&
                tableToRestore.Columns[18].ColumnName == "isFixed") {
                tableToRestore.Columns[18].ColumnName = "IsFixed";
            }
        }

        // When column 10 is named QC_Geometry, every row's value there is cleared to DBNull.
        if (tableName.Equals("Folder") && tableToRestore.Columns.Count > 10 &&
            tableToRestore.Columns[10].ColumnName.Equals("QC_Geometry")) {
            for (int i = 0; i < tableToRestore.Rows.Count; i++) {
                tableToRestore.Rows[i][10] = DBNull.Value;
            }
        }

        //if table colibrUserGroup_Folder (up to version 28): GroupName column existed
        if (tableName == "UserGroup_Folder" && tableToRestore.Columns.Count == 6 &&
            tableToRestore.Columns[5].ColumnName == "GroupName") {
            tableToRestore.Columns.RemoveAt(5);
        }

        //if table Dispenser_ColorantSet (up to version 49): ColorantSetName column existed
        if (tableName == "Dispenser_ColorantSet" && tableToRestore.Columns.Count == 4 &&
            tableToRestore.Columns[3].ColumnName == "ColorantSetName") {
            tableToRestore.Columns.RemoveAt(3);
        }

        //if table Dispenser_Ingredient (up to version 47): Name column and Slot column existed (only up to version 37)
        if (tableName == "Dispenser_Ingredient" && tableToRestore.Columns.Count == 7 &&
            tableToRestore.Columns[5].ColumnName == "Name") {
            tableToRestore.Columns.RemoveAt(6);
            tableToRestore.Columns.RemoveAt(5);
        }

        //if Backup is from a DB before 1.48, the table doesn't consist of backup data yet
        if (tableName == "PropertyType" && tableToRestore.Columns[1].ColumnName == "DataType") {
            return;
        }

        //if Backup is from a DB before 1.48, the table doesn't consist of backup data yet
        if (tableName == "Property" && tableToRestore.Columns[2].ColumnName == "PropertyValue") {
            return;
        }

        //if Backup is from a DB before 4.41, actual column names are different
        if (tableName == "Sample_Limits") {
            if (tableToRestore.Columns.Contains("SubtractGloss")) {
                tableToRestore.Columns["SubtractGloss"].ColumnName = "SubtractGlossStd";
            }

            if (tableToRestore.Columns.Contains("GlossSubtraction")) {
                tableToRestore.Columns["GlossSubtraction"].ColumnName = "GlossSubtractionStd";
            }
        }

        // Design rows that still carry Folder_OID are mapped to Brand_OID.
        if (tableName == "Design") {
            if (tableToRestore.Columns.Contains("Folder_OID")) {
                tableToRestore.Columns["Folder_OID"].ColumnName = "Brand_OID";
            }
        }

        // Both columns are read by name for every row, so these tables must have ModificationDate,
        // Modifier and CreationDate columns. A null ModificationDate takes the row's CreationDate.
        if (tableName == "Design" || tableName == "Artwork" || tableName == "Feasibility") {
            foreach (DataRow r in tableToRestore.Rows) {
                if (r.IsNull("ModificationDate")) //attention - could not be found
                {
                    r["ModificationDate"] = r["CreationDate"];
                }

                if (r.IsNull("Modifier")) //attention - could not be found
                {
                    r["Modifier"] = r["CreationDate"];
                }
            }
        }

        if (tableName == "Status") {
            // Drops the version and status rows so that the rows CreateNewDatabase wrote for the
            // new database are kept.
            RemoveStatusVersionInfoFromStatusTable(tableToRestore);
        }

        if (tableName == "JobSettings" || tableName == "JobCondition") {
            if (tableToRestore.Columns.Contains("TimeStamp")) {
                // Constraints are cleared first because DataColumnCollection.Remove throws when
                // the column is part of a constraint such as a primary key.
                tableToRestore.Constraints.Clear();
                tableToRestore.Columns.Remove("TimeStamp");
            }
        }

        if (tableName == "ColorQuality" && tableToRestore.Columns.Contains("TargetPart_Oid")) {
            return; //not supported
        }

        // The list of column names, excluding rowguid, keeps the table's column order. It drives
        // both the bulk copy mappings and the stored procedure parameters, and its first entry is
        // the only parameter of the delete command.
        var colNameList = new List<string>(tableToRestore.Columns.Count);

        for (int i = 0; i < tableToRestore.Columns.Count; i++) {
            string cn = tableToRestore.Columns[i].ColumnName;
            if (cn != "rowguid") {
                colNameList.Add(cn);
            }
        }

        string[] colNames = colNameList.ToArray();
        log.Debug(
            "Starting to write table " + zipEntryName + " to the database! (" + tableToRestore.Rows.Count +
            " rows)");

        bool writeSuccessful = false;
        if (tryBulkCopy) {
            //try bulk copy first
            try {
                // TableLock takes a bulk update lock for the whole copy. The connection string is
                // used directly, so SqlBulkCopy opens and closes its own connection.
                using (var sqlBulkCopy =
                       new SqlBulkCopy(connectionString,
                           SqlBulkCopyOptions.TableLock)) {
                    // The timeout is the row count clamped between sqlTimeout and 60 × sqlTimeout.
                    // With sqlTimeout 30: 10 rows give 30, 500 rows give 500, and 5000 rows give
                    // 1800.
                    int bulkCopyTimeout = tableToRestore.Rows.Count;
                    bulkCopyTimeout = Math.Min(60 * sqlTimeout,
                        bulkCopyTimeout); //maximum = 60 * sqlTimeout
                    bulkCopyTimeout = Math.Max(sqlTimeout, bulkCopyTimeout); //minimum = usual timeout
                    sqlBulkCopy.BulkCopyTimeout = bulkCopyTimeout;
                    // Each source column maps to the destination column of the same name, so
                    // renamed columns above must match the current schema exactly.
                    foreach (string t in colNames) {
                        sqlBulkCopy.ColumnMappings.Add(t, t);
                    }

                    // The table name is used as given, without brackets.
                    sqlBulkCopy.DestinationTableName = tableName;
                    sqlBulkCopy.WriteToServer(tableToRestore);
                }

                writeSuccessful = true;
            } catch (Exception ex) {
                // Any bulk copy exception is only logged as a warning, after which the stored
                // procedure path runs.
                log.Warn("Bulk insert for " + zipEntryName + " failed (+ " + ex.Message +
                         ")==> Will try the 'old' way!");
            }
        }

        // Fallback path: builds insert, update and delete stored procedure commands from the
        // column names and lets SqlHelper.UpdateDataset apply the DataSet. IngredientCalibration,
        // Sample and Ingredient use the usp_Insert_<table>2 procedure; other tables use
        // usp_Insert_<table>. A table not in the newest backup list gets no commands and is not
        // written, yet the completion message below is still logged.
        if (!writeSuccessful) {
            using (var sqlConn = new SqlConnection(connectionString)) {
                SqlCommand insertCom = null,
                    updateCom = null,
                    deleteCom = null;
                //visual sqleditor implemented tables need usp and "special" functions in this helper class

                if (tableName == "IngredientCalibration" || tableName == "Sample" || tableName == "Ingredient") {
                    insertCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Insert_" + tableName + "2",
                            SqlHelper.DefaultTimeout,
                            colNames);
                    updateCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Update_" + tableName,
                            SqlHelper.DefaultTimeout,
                            colNames);
                    deleteCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Delete_" + tableName,
                            SqlHelper.DefaultTimeout,
                            new[] { colNames[0] });
                } else if (CheckIfTableExist(tableName)) {
                    insertCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Insert_" + tableName,
                            SqlHelper.DefaultTimeout,
                            colNames);
                    updateCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Update_" + tableName,
                            SqlHelper.DefaultTimeout,
                            colNames);
                    deleteCom =
                        SqlHelper.CreateStoredProcedureCommand(sqlConn, "usp_Delete_" + tableName,
                            SqlHelper.DefaultTimeout,
                            new[] { colNames[0] });
                }

                // All three special tables are also in the newest list, so this check passes for
                // them as well.
                if (CheckIfTableExist(tableName)) {
                    SqlHelper.UpdateDataset(insertCom, updateCom, deleteCom, tableDsToRestore, tableName);
                }
            }
        }

        log.Debug("Successfully Finished writing table " + zipEntryName + " to the database!");
    }

    #endregion

    #region Database Helper

    /// <summary>
    /// Shrinks the whole database, not a single table. With tableName null it always shrinks.
    /// Otherwise it shrinks only when the database is at least 5000 MB and the name is one of six
    /// large tables. For example, Folder at 8000 MB does nothing and returns true. Because
    /// GetDbSize returns 0 on error, a failed size query means no shrink for a named table. Only an
    /// exception during the shrink itself returns false.
    /// </summary>
    public bool ShrinkDb(string connectionString,
        string tableName = null) //null = all; performance workaround: shrink for "important" tables
    {
        try {
            if (GetDbSize(connectionString) >= 5000 || (tableName == null)) {
                if (tableName == null || tableName.Equals("Sample") || tableName.Equals("SolidRecipe") ||
                    tableName.Equals("Result") ||
                    tableName.Equals("Spectrum") || tableName.Equals("Property") ||
                    tableName.Equals("Sample_Limits")) {
                    log.Info("ShrinkDb");
                    using (var con = new SqlConnection(connectionString)) {
                        con.Open();
                        // The database name comes from the opened connection and is escaped as a
                        // quoted literal.
                        using (var command =
                               new SqlCommand("DBCC SHRINKDATABASE ('" + EscapeSqlLiteral(con.Database) + "')", con)) {
                            // Allows 60 times the default timeout, since shrinking can take far
                            // longer than a normal command.
                            command.CommandTimeout =
                                60 * SqlHelper
                                    .DefaultTimeout; //workaround: with default timeout Windows Service Restore of Database failed due to shrink after restore
                            command.ExecuteNonQuery();
                        }
                    }

                    // The second size query only logs the new size; its result is discarded.
                    GetDbSize(connectionString); //information only
                }
            }

            return true;
        } catch (Exception e) {
            log.Error(e);
            return false;
        }
    }

    /// <summary>
    /// Returns the size in MB of the first row of sys.database_files, or 0 when there is no row,
    /// the value is null, or any error occurs. size counts 8 KB pages, so 12800 pages give 12800 ×
    /// 8 / 1024 = 100 MB. Only the first file returned is read.
    /// </summary>
    public decimal GetDbSize(string connectionString)
    {
        decimal dbSize = 0;
        try {
            using (var cn = new SqlConnection(connectionString)) {
                cn.Open();
                using (var query =
                       new SqlCommand("select size * 8.0 / 1024 as size_mb from sys.database_files", cn)) {
                    using (var rs = query.ExecuteReader()) {
                        if (rs.Read()) {
                            dbSize = !Convert.IsDBNull(rs["size_mb"]) ? (decimal)rs["size_mb"] : decimal.Zero;
                            //Database size in MB
                            log.Info("Current DB size (MB): " + dbSize);
                        }
                    }
                }
            }
        } catch (Exception e) {
            log.Error(e);

            dbSize = 0;
        }

        return dbSize;
    }

    /// <summary>
    /// Rebuilds all indexes of one table, with the name escaped inside brackets and a timeout 60
    /// times the default. Errors are only logged, so the caller cannot tell whether the rebuild
    /// failed.
    /// </summary>
    public void RebuildIndexOfTable(string connectionString, string tableName)
    {
        try {
            using (var con = new SqlConnection(connectionString)) {
                con.Open();
                log.Info("rebuild index on table " + tableName);
                using (var command = new SqlCommand("ALTER INDEX ALL ON [" + EscapeSqlIdentifier(tableName) + "] REBUILD", con)) {
                    command.CommandTimeout =
                        60 * SqlHelper
                            .DefaultTimeout; //workaround: with default timeout Windows Service Restore failed due to index + shrink after database restore
                    command.ExecuteNonQuery();
                }
            }
        } catch (Exception e) {
            log.Error(e);
        }
    }

    /// <summary>
    /// Splits the script stream into separate commands and runs them on con without a transaction,
    /// applying timeOutFactor.
    /// </summary>
    public void RunCommands(SqlConnection con, Stream stream, int? timeOutFactor = null)
    {
        IReadOnlyCollection<string> commands =
            sqlScriptReader.ReadStreamIntoSqlScripts(stream);

        FillInitData(con, commands, timeOutFactor);
    }

    /// <summary>
    /// Same as the overload above, but every command runs inside the given transaction, which must
    /// belong to con.
    /// </summary>
    public void RunCommands(SqlConnection con, Stream stream, SqlTransaction transaction, int? timeOutFactor = null)
    {
        IReadOnlyCollection<string> commands =
            sqlScriptReader.ReadStreamIntoSqlScripts(stream);

        FillInitData(con, commands, transaction, timeOutFactor);
    }

    #endregion

    #region DatabaseJob

    /// <summary>
    /// Kills open sessions on the database, then deletes it through EF6's Database.Delete, which
    /// returns false if the database did not exist. Any exception is logged and reported as false.
    /// </summary>
    public bool DeleteDatabaseBacpac(IReadonlyColibriDbConnection connection)
    {
        try {
            KillSqlProcesses(connection);
            using var db = new ColibriDbContext(connection);
            return db.Database.Delete();
        } catch (Exception ex) {
            log.Error(ex);
            return false;
        }
    }

    /// <summary>
    /// Creates the database with the current schema scripts, since null schema info takes that
    /// branch, and with no initial data, version status or industries. It then clears the concern
    /// tables that CreateNewDatabase's concern upgrade step has just set up. A returned exception
    /// is rethrown into the local catch, so every failure is logged and reported as false.
    /// </summary>
    public bool CreateDatabaseBacpac(IReadonlyColibriDbConnection connection)
    {
        try {
            Exception ex = CreateNewDatabase(connection, false, false, false, null);
            if (ex != null) {
                throw ex;
            }

            ClearDatabaseForConcerns(connection);

            return true;
        } catch (Exception ex) {
            log.Error(ex);
            return false;
        }
    }

    /// <summary>
    /// Asks EF6 whether the database exists. A connection or permission error is logged and
    /// reported as false, so false does not always mean the database is absent.
    /// </summary>
    public bool DatabaseExistsBacpac(IReadonlyColibriDbConnection connection)
    {
        try {
            using var db = new ColibriDbContext(connection);

            var exists = db.Database.Exists();
            return exists;
        } catch (Exception ex) {
            log.Error(ex);
            return false;
        }
    }

    #endregion

    #region Helper

    /// <summary>
    /// Doubles single quotes for use inside a quoted SQL string; null stays null. For example,
    /// O'Hare becomes O''Hare.
    /// </summary>
    private static string EscapeSqlLiteral(string value) => value?.Replace("'", "''");

    /// <summary>
    /// Doubles closing brackets for use inside a bracket-quoted identifier; null stays null.
    /// </summary>
    private static string EscapeSqlIdentifier(string value) => value?.Replace("]", "]]");

    /// <summary>
    /// Looks up colName in a GetSchema("Columns") table and returns its default as a value of the
    /// given type. A nullable column returns null, meaning no column is added; a column not found
    /// returns the boxed int 0. Parentheses are trimmed from both ends before parsing, so ((-111))
    /// becomes -111 and parses as an int. Parse failures throw out of the caller.
    /// </summary>
    private static object DefaultValueOfColumn(string colName, DataTable metaDataTable, Type type)
    {
        object value = 0;

        for (int i = 0; i < metaDataTable.Rows.Count; i++) {
            DataRow rr = metaDataTable.Rows[i];
            if (colName.Equals(rr["COLUMN_NAME"]?.ToString() ?? "")) {
                //not found in database is (IsConstraint WHERE IS_CONSTRAINT='YES') or (IsForeignKey) or (IsColumnSet) or isComputed or (IsHidden)
                if (rr["IS_NULLABLE"].ToString() == "YES") {
                    // Callers treat null as "do not add this column".
                    return null; //no default value
                }

                value = rr["COLUMN_DEFAULT"];
                // Only the outer parentheses are trimmed; inner characters, such as quotes around
                // a literal, stay in sValue.
                string sValue = (value?.ToString() ?? "").TrimStart('(').TrimEnd(')');
                //remove "()" from both sides of default value like ((-111))
                if (type == typeof(double)) {
                    value = double.Parse(sValue, CultureInfo.InvariantCulture);
                    break;
                }

                if (type == typeof(int)) {
                    value = int.Parse(sValue, CultureInfo.InvariantCulture);
                    break;
                }

                if (type == typeof(long)) {
                    value = long.Parse(sValue, CultureInfo.InvariantCulture);
                    break;
                }

                // A bool default stored as ((1)) becomes "1", bool.TryParse fails, and the value
                // is returned as the int 1 instead of a bool. Text that is neither true, false nor
                // a number becomes 0.
                if (type == typeof(bool)) {
                    bool bm;
                    if (bool.TryParse(sValue, out bm)) {
                        value = bm;
                        break;
                    }

                    int.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out int result);
                    value = result;
                    break;
                }

                if (type == typeof(byte)) {
                    value = byte.Parse(sValue, CultureInfo.InvariantCulture);
                    break;
                }

                if (type == typeof(Guid)) {
                    // Quotes are removed so a default such as ('…') can be passed to the Guid
                    // constructor.
                    sValue = sValue.Replace("'", "");
                    value = new Guid(sValue);
                    break;
                }

                // Any other type keeps the trimmed default text as a string.
                value = sValue;
                break;
            }
        }

        return value;
    }

    /// <summary>
    /// Makes CanData rows fit the live table in two steps. First, it fills non-nullable nulls with
    /// the DataColumn's own DefaultValue and replaces NaN doubles. Then it loads the table's schema
    /// and existing rows, and adds every database column missing from the backup that is
    /// non-nullable, setting each row to the parsed default.
    /// </summary>
    private void FixNotNullWithDefaultValues4Table(string connectionString, DataTable tableToRestore)
    {
        for (int i = 0; i < tableToRestore.Rows.Count; i++) {
            DataRow r = tableToRestore.Rows[i];
            for (int j = 0; j < tableToRestore.Columns.Count; j++) {
                DataColumn c = tableToRestore.Columns[j];
                object dv = c.DefaultValue; //Column_default
                //    6209 : maximum recursion 100 has been exhausted during query compilation.Server Name = '...', Error Number = '6209'
                if (!c.AllowDBNull && r.IsNull(j)) {
                    r[j] = dv;
                }

                // Equals is used because NaN == NaN is false while Double.NaN.Equals(Double.NaN)
                // is true.
                if (c.DataType == typeof(double) && r[j].Equals(Double.NaN)) {
                    if (c.AllowDBNull) {
                        r[c] = DBNull.Value;
                    } else {
                        r[j] = dv;
                    }
                }
            }
        }

        string tn = tableToRestore.TableName;

        // The SqlClient restrictions are catalog, owner, table and column, so only the table name
        // is filtered.
        string[] restrictions = { null, null, tn, null };

        using (var c = new SqlConnection(connectionString)) {
            c.Open();
            DataTable schemaTable = c.GetSchema("Columns", restrictions);
            // Loads every existing row of the table, only to learn its column names and CLR types.
            var da = new SqlDataAdapter("select * from [" + EscapeSqlIdentifier(tn) + "]", c);
            var ds = new DataSet();
            da.Fill(ds, tn);
            var newTable = ds.Tables[tn];

            // If the fill produced no table with that name, the method logs and stops, keeping the
            // changes made in the first step.
            if (newTable == null) {
                log.ErrorFormat("no dbTableDef");
                return;
            }

            foreach (DataColumn dc in newTable.Columns) {
                if (!tableToRestore.Columns.Contains(dc.ColumnName)) {
                    object v = DefaultValueOfColumn(dc.ColumnName, schemaTable, dc.DataType);
                    // A null from DefaultValueOfColumn means the column is nullable, so it is left
                    // out and the database handles it.
                    if (v != null) {
                        var newCol = new DataColumn(dc.ColumnName, dc.DataType);
                        tableToRestore.Columns.Add(newCol);

                        for (int k = 0; k < tableToRestore.Rows.Count; k++) {
                            tableToRestore.Rows[k][newCol] = v;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prepares Sample, Sample_Limits and ProductionData rows. Null strings in non-nullable columns
    /// become empty strings. A NaN double becomes -1.0 in Contrast, DBNull where the column allows
    /// it, and 0.0 otherwise.
    /// </summary>
    private static void RemoveNaNAndNullFromTable(DataTable tableToRestore)
    {
        for (int i = 0; i < tableToRestore.Rows.Count; i++) {
            DataRow r = tableToRestore.Rows[i];
            for (int j = 0; j < tableToRestore.Columns.Count; j++) {
                DataColumn c = tableToRestore.Columns[j];
                //    6209 : maximum recursion 100 has been exhausted during query compilation.Server Name = '...', Error Number = '6209'
                if (!c.AllowDBNull && r.IsNull(j) && c.DataType == typeof(string)) {
                    r[j] = "";
                }

                // Equals is needed here as well, since comparing with == would never detect NaN.
                if (c.DataType == typeof(double) && r[j].Equals(Double.NaN)) {
                    if (c.ColumnName == "Contrast") //contrast must be -1.0, because in Sample_BeforeUpdate the tint is computed with absolute values subtraction
                    {
                        r[j] = -1.0;
                    } else if (c.AllowDBNull) {
                        r[c] = DBNull.Value;
                    } else {
                        r[j] = 0.0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces every cell equal to NaN with -1 in any column. Cells of other types never equal
    /// Double.NaN, so only double columns change, and the int -1 is stored as -1.0.
    /// </summary>
    private static void RemoveNaNfromSolidRecipeTable(DataTable tableToRestore)
    {
        for (int i = 0; i < tableToRestore.Rows.Count; i++) {
            for (int j = 0; j < tableToRestore.Columns.Count; j++) {
                if (tableToRestore.Rows[i][j].Equals(Double.NaN)) {
                    tableToRestore.Rows[i][j] = -1; //recipeTemplate value to use, if spare part
                }
            }
        }
    }

    //needed for datBases up to version 2.36
    private static void RemoveStatusVersionInfoFromStatusTable(DataTable dataTable)
    {
        // Removes rows whose first column equals one of the version or flag keys. i-- after
        // RemoveAt makes the loop check the row that moved into the freed position; for example,
        // matches at indices 2 and 3 are both removed.
        for (int i = 0; i < dataTable.Rows.Count; i++) {
            string key = dataTable.Rows[i][0].ToString();
            if (key == STATUS.SchemaVersion.ToString() ||
                key == STATUS.StoredProceduresVersion.ToString() ||
                key == STATUS.Major.ToString() ||
                key == STATUS.Minor.ToString() ||
                key == STATUS.Build.ToString() ||
                key == STATUS.Revision.ToString() ||
                key == STATUS.Flags.ToString() ||
                key == StatusKey.DboSchemaVersionStatus.ToString()) {
                dataTable.Rows.RemoveAt(i--);
            }
        }
    }

    /// <summary>
    /// Presents the zip entry the shared ZipInputStream is currently positioned on as a backup part
    /// for the concern restore services. It holds no data of its own, so it is only meaningful
    /// until the next GetNextEntry call moves the stream.
    /// </summary>
    private class ZipEntryBackupPart : IBackupPart
    {
        private readonly ZipInputStream zipInputStream;
        public ZipEntryBackupPart(string name, ZipInputStream zipInputStream)
        {
            this.zipInputStream = zipInputStream;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Every call returns a task holding the same shared ZipInputStream, not a copy, so reading
        /// it consumes the current entry.
        /// </summary>
        public Func<Task<Stream>> GetStreamDelegate()
            => () => Task.FromResult(this.zipInputStream as Stream);
    }
    #endregion
}
