/*
 * Moves the database schema between versions one step at a time, running migration classes looked
 * up by version number. The constructor derives the allowed range from the migration table keys.
 * UpdateVersions must be called first: it loads CurrentSchemaVersion and CurrentProceduresVersion
 * from Status rows, and MigrateSchemaTo starts from that value. MigrateSchemaTo runs one Down or
 * Up per step on a single context, then writes the reached version back to the Status row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.Interfaces;
using Selratia.Persistence.Ef6Persistence.Migration.SchemaMigrations;

namespace Selratia.Persistence.Ef6Persistence.Migration;

public class ColibriMigrator : IColibriMigrator
{
    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// Has no entries, so GetMinMaxValues leaves MinProceduresVersion at int.MaxValue and
    /// MaxProceduresVersion at int.MinValue.
    /// </summary>
    private readonly Dictionary<int, Type> procedureMigrations = new Dictionary<int, Type>
    {
    };

    /// <summary>
    /// Up is looked up under the version being entered and Down under the version being left, so
    /// every version crossed needs its own key. The int.MaxValue entry makes MaxSchemaVersion
    /// int.MaxValue, and the lowest key, 170, becomes MinSchemaVersion.
    /// </summary>
    private readonly Dictionary<int, Type> schemaMigrations = new Dictionary<int, Type>
    {
        {170, typeof(SchemaMigrationDummy)}, // Added for better readability in Log-Messages
        {174, typeof(SchemaMigrationDummy)}, // Added for better readability in Log-Messages

        {177, typeof(SchemaMigrationDummy)},

      
        // Versionnumber to high to prevent migration issues
        {int.MaxValue, typeof(SchemaMigrationDummy)}
    };

    public ColibriMigrator(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        GetMinMaxVersions(out var minSchemaVersion, out var maxSchemaVersion, out var minProceduresVersion,
            out var maxProceduresVersion);

        MinSchemaVersion = minSchemaVersion;
        MaxSchemaVersion = maxSchemaVersion;
        MinProceduresVersion = minProceduresVersion;
        MaxProceduresVersion = maxProceduresVersion;
    }

    public int MaxSchemaVersion { get; }

    public int MinSchemaVersion { get; }

    public int MinProceduresVersion { get; }

    public int MaxProceduresVersion { get; }

    /// <summary>
    /// Stays 0 until UpdateVersions runs; MigrateSchemaTo then updates it after each completed
    /// step.
    /// </summary>
    public int CurrentSchemaVersion { get; private set; }

    public int CurrentProceduresVersion { get; private set; }

    /// <summary>
    /// Reads both versions on the current user's read-only connection; missing Status rows give the
    /// defaults 2 and 200.
    /// </summary>
    public void UpdateVersions()
    {
        using (IEf6DbContext ctx = new ColibriDbContext(this.objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection))
        {
            CurrentSchemaVersion = ReadSchemaVersion(ctx);
            CurrentProceduresVersion = ReadProceduresVersion(ctx);
        }
    }

    /// <summary>
    /// Example from 177 to 176: the Down loop takes the class keyed 177, calls Down and sets the
    /// version to 176, and the Up loop is skipped. From 176 to 177, the Up loop uses key 177. If a
    /// step throws, CurrentSchemaVersion keeps the last completed step and the Status row is not
    /// written, because post-processing runs only after both loops.
    /// </summary>
    public void MigrateSchemaTo(int schemaVersion)
    {
        using (IEf6DbContext ctx = new ColibriDbContext(this.objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection))
        {
            // Equal versions return before the bound checks and write nothing.
            if (schemaVersion == CurrentSchemaVersion)
            {
                return;
            }

            if (schemaVersion > MaxSchemaVersion)
            {
                throw new Exception("Cannot migrate to version " + schemaVersion + ". Can only upgrade to " +
                                    MaxSchemaVersion);
            }

            if (schemaVersion < MinSchemaVersion)
            {
                throw new Exception("Cannot migrate to version " + schemaVersion + ". Can only downgrade to " +
                                    MinSchemaVersion);
            }

            // downgrade if necessary
            while (CurrentSchemaVersion > schemaVersion)
            {
                // Migration does not exist 
                if (!this.schemaMigrations.ContainsKey(this.CurrentSchemaVersion))
                {
                    // Thrown when the version being left has no entry; any earlier steps have
                    // already run.
                    throw new Exception("Migration does not exist in dictionary!");
                }

                // Create instance of migration
                ColibriSchemaMigrationBase schemaMigration =
                    (ColibriSchemaMigrationBase) Activator.CreateInstance(this.schemaMigrations[CurrentSchemaVersion],
                        ctx);

                // call magic method
                schemaMigration.Down();

                // update version
                CurrentSchemaVersion = CurrentSchemaVersion - 1;
            }

            // upgrade if necessary
            while (CurrentSchemaVersion < schemaVersion)
            {
                // Migration does not exist 
                if (!this.schemaMigrations.ContainsKey(this.CurrentSchemaVersion + 1))
                {
                    // In this loop the key must be the version being entered.
                    throw new Exception("Migration does not exist in dictionary!");
                }

                // Create instance of migration
                ColibriSchemaMigrationBase schemaMigration =
                    (ColibriSchemaMigrationBase) Activator.CreateInstance(
                        this.schemaMigrations[CurrentSchemaVersion + 1], ctx);

                // call magic method
                schemaMigration.Up();

                // update version
                CurrentSchemaVersion = CurrentSchemaVersion + 1;
            }

            // Uses the same context as the migrations to persist CurrentSchemaVersion.
            SchemaMigrationPostProcessing(ctx);
        }
    }

    private static int ReadSchemaVersion(IEf6DbContext ctx)
    {
        Status? statusVersion = ctx.Set<Status>().Find(STATUS.SchemaVersion);

        if (statusVersion == null)
        {
            return 2;
        }

        // A null value yields 0, and non-numeric text throws FormatException.
        return Convert.ToInt32(statusVersion.StatusValue);
    }

    /// <summary>
    /// Checks the request in the same order as MigrateSchemaTo: equal to current, above the
    /// maximum, then below the minimum.
    /// </summary>
    public void MigrateProceduresTo(int proceduresVersion)
    {
        if (proceduresVersion == CurrentProceduresVersion)
        {
            return;
        }

        if (proceduresVersion > MaxProceduresVersion)
        {
            throw new Exception("Cannot migrate to version " + proceduresVersion + ". Can only upgrade to " +
                                MaxProceduresVersion);
        }

        if (proceduresVersion < MinProceduresVersion)
        {
            throw new Exception("Cannot migrate to version " + proceduresVersion + ". Can only downgrade to " +
                                MinProceduresVersion);
        }

        throw new NotImplementedException();
    }

    private static int ReadProceduresVersion(IEf6DbContext ctx)
    {
        Status? statusVersion = ctx.Set<Status>().Find(STATUS.StoredProceduresVersion);

        if (statusVersion == null)
        {
            return 200;
        }

        return Convert.ToInt32(statusVersion.StatusValue);
    }

    private void GetMinMaxVersions(out int minSchemaMigration, out int maxSchemaMigration,
        out int minProceduresMigration, out int maxProceduresMigration)
    {
        GetMinMaxValues(out minSchemaMigration, out maxSchemaMigration, schemaMigrations.Keys);
        GetMinMaxValues(out minProceduresMigration, out maxProceduresMigration, procedureMigrations.Keys);
    }

    /// <summary>
    /// Scans once, starting from the opposite extremes so the first key sets both results. An empty
    /// sequence returns min int.MaxValue and max int.MinValue. Keys 170, 174, 177 and int.MaxValue
    /// give 170 and int.MaxValue.
    /// </summary>
    private static void GetMinMaxValues(out int migrationMin, out int migrationMax, IEnumerable<int> migrations)
    {
        migrationMin = int.MaxValue;
        migrationMax = int.MinValue;

        foreach (int key in migrations)
        {
            if (key < migrationMin)
            {
                migrationMin = key;
            }

            if (key > migrationMax)
            {
                migrationMax = key;
            }
        }
    }

    /// <summary>
    /// The schema version row must already exist. The null-forgiving operator adds no check, so a
    /// missing row fails with NullReferenceException.
    /// </summary>
    private void SchemaMigrationPostProcessing(IEf6DbContext ctx)
    {
        Status? statusVersion = ctx.Set<Status>().Find(STATUS.SchemaVersion);
        statusVersion!.StatusValue = CurrentSchemaVersion.ToString(CultureInfo.InvariantCulture); // achtung, überschreibt externe Änderungen
        ctx.SetAsModified(statusVersion);
        ctx.SaveChanges();
    }
}
