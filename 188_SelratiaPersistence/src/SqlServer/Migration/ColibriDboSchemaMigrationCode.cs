/*
 * Maps each dbo schema version number to an optional code step and runs the step for a given
 * version. The constructor fills a dictionary from version number to handler; three versions
 * forward to injected migration objects and the rest map to a no-op. MigrateCodeAsync reads the
 * integer from the version info, looks up its handler and awaits it, and throws when the number
 * has no entry.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Persistence.SqlServer.Migration.MigrationScripts;

namespace Selratia.Persistence.SqlServer.Migration;

public class ColibriDboSchemaMigrationCode
{
   public ColibriDboSchemaMigrationCode(
      V1001BandpassCorrectionAttribute v1001BandpassCorrectionAttribute,
      V1002BandpassCorrectionAttributeForSample v1002BandpassCorrectionAttributeForSample,
      V1008BandpassCorrectionSelveraWithoutPrefix v1008BandpassCorrectionSelveraWithoutPrefix)
   {
      this.v1001BandpassCorrectionAttribute = v1001BandpassCorrectionAttribute;
      this.v1002BandpassCorrectionAttributeForSample = v1002BandpassCorrectionAttributeForSample;
      this.v1008BandpassCorrectionSelveraWithoutPrefix = v1008BandpassCorrectionSelveraWithoutPrefix;
      // Dictionary.Add throws on a repeated key, so registering a version twice fails while the
      // object is being built. Each real handler forwards only the connection, progress and token,
      // e.g. 1001 goes to the injected 1001 object.
      codeMigrations.Add(1001, Migrate1001BandpassCorrectionAttributeAsync); 
      codeMigrations.Add(1002, Migrate1002BandpassCorrectionAttributeForSampleAsync);
      // Versions with no code step still get an entry so that MigrateCodeAsync completes for them
      // instead of throwing.
      codeMigrations.Add(1003, NoCodeMigrationAsync);
      codeMigrations.Add(1004, NoCodeMigrationAsync);
      codeMigrations.Add(1005, NoCodeMigrationAsync);
      codeMigrations.Add(1006, NoCodeMigrationAsync);
      codeMigrations.Add(1007, NoCodeMigrationAsync);
      codeMigrations.Add(1008, Migrate1008BandpassCorrectionSelveraWithoutPrefixAsync);
      codeMigrations.Add(1009, NoCodeMigrationAsync);
   }

   public async Task MigrateCodeAsync(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default)
   {
      // A number without an entry, such as 1010, ends in the exception below, which shows the
      // version info's string form.
      if (!codeMigrations.TryGetValue(version.GetVersion(), out var migrationAction))
      {
         throw new Exception($"Missing code migration for '{version}'.");
      }
      await migrationAction(dbConnection, version, progress, ct).ConfigureAwait(false);
   }

   private delegate Task CodeMigration(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default);
   /// <summary>
   /// Field initializers run before the constructor body, so this dictionary already exists when
   /// the constructor adds to it.
   /// </summary>
   private readonly Dictionary<int, CodeMigration> codeMigrations = [];
   private readonly V1001BandpassCorrectionAttribute v1001BandpassCorrectionAttribute;
   private readonly V1002BandpassCorrectionAttributeForSample v1002BandpassCorrectionAttributeForSample;
   private readonly V1008BandpassCorrectionSelveraWithoutPrefix v1008BandpassCorrectionSelveraWithoutPrefix;

   private Task Migrate1001BandpassCorrectionAttributeAsync(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default)
   {
      return v1001BandpassCorrectionAttribute.MigrateAfterSqlScriptMigrationAsync(dbConnection, progress, ct);
   }
   private Task Migrate1002BandpassCorrectionAttributeForSampleAsync(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default)
   {
      return v1002BandpassCorrectionAttributeForSample.MigrateAfterSqlScriptMigrationAsync(dbConnection, progress, ct);
   }
   private Task Migrate1008BandpassCorrectionSelveraWithoutPrefixAsync(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default)
   {
      return v1008BandpassCorrectionSelveraWithoutPrefix.MigrateAfterSqlScriptMigrationAsync(dbConnection, progress, ct);
   }
   /// <summary>
   /// Returns an already completed task, so awaiting it finishes at once.
   /// </summary>
   private Task NoCodeMigrationAsync(IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version, IProgress<ProgressInformation> progress, CancellationToken ct = default)
   {
      return Task.CompletedTask;
   }
}
