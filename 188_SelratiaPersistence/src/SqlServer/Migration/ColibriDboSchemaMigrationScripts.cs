/*
 * Declares one static instance per dbo schema version, each pairing the version with the name of
 * an embedded SQL script. Each private constructor call adds the new instance to a static
 * dictionary keyed by version number, so the registry is filled while the static fields
 * initialize. GetBySchemaVersion reads that dictionary, and TryGetMigrationScript opens the
 * matching manifest resource.
 */
using Selratia.Domain.Tuples;

namespace Selratia.Persistence.SqlServer.Migration;

public class ColibriDboSchemaMigrationScripts
{
   /// <summary>
   /// Static fields initialize in textual order, so this dictionary must stay above the instances;
   /// moved below them, the constructor would add to a null dictionary and the type would fail to
   /// initialize.
   /// </summary>
   private static readonly Dictionary<int, ColibriDboSchemaMigrationScripts> Dictionary = new();
   private static readonly Type Type = typeof(ColibriDboSchemaMigrationScripts);
   /// <summary>
   /// Two instances with the same number would make Dictionary.Add throw during type
   /// initialization.
   /// </summary>
   public static readonly ColibriDboSchemaMigrationScripts V1001BandpassCorrectionAttribute = new(new DboSchemaVersionInfo(new DboVersionNumber(1001)), new SqlScriptInfo("1001BandpassCorrectionAttribute"));
   public static readonly ColibriDboSchemaMigrationScripts V1002BandpassCorrectionAttributeForSample = new(new DboSchemaVersionInfo(new DboVersionNumber(1002)), new SqlScriptInfo("1002BandpassCorrectionAttributeForSample"));
   public static readonly ColibriDboSchemaMigrationScripts V1003StoredProcedureSelectSampleByFolderForNavigation = new(new DboSchemaVersionInfo(new DboVersionNumber(1003)), new SqlScriptInfo("1003StoredProcedureSelectSampleByFolderForNavigation"));
   public static readonly ColibriDboSchemaMigrationScripts V1004DeleteResultsByFolder = new(new DboSchemaVersionInfo(new DboVersionNumber(1004)), new SqlScriptInfo("1004DeleteResultsByFolder"));
   public static readonly ColibriDboSchemaMigrationScripts V1005ResultCodeIndex = new(new DboSchemaVersionInfo(new DboVersionNumber(1005)), new SqlScriptInfo("1005ResultCodeIndex"));
   public static readonly ColibriDboSchemaMigrationScripts V1006StoredProcedureSelectOrphanSamples = new(new DboSchemaVersionInfo(new DboVersionNumber(1006)), new SqlScriptInfo("1006StoredProcedureSelectOrphanSamples"));
   public static readonly ColibriDboSchemaMigrationScripts V1007ResultCodeMaxLength = new(new DboSchemaVersionInfo(new DboVersionNumber(1007)), new SqlScriptInfo("1007ResultCodeMaxLength"));
   public static readonly ColibriDboSchemaMigrationScripts V1008BandpassCorrectionSelveraWithoutPrefix = new(new DboSchemaVersionInfo(new DboVersionNumber(1008)), new SqlScriptInfo("1008BandpassCorrectionSelveraWithoutPrefix"));
   public static readonly ColibriDboSchemaMigrationScripts V1009ColibriUserGroupLabel = new(new DboSchemaVersionInfo(new DboVersionNumber(1009)), new SqlScriptInfo("1009ColibriUserGroupLabel"));

   public IDboSchemaVersionInfo Version { get; }

   /// <summary>
   /// Returns the script file name, e.g. "1001BandpassCorrectionAttribute" for the first instance.
   /// </summary>
   public string DisplayName => Name.Name;

   public bool TryGetMigrationScript(out Stream scriptStream)
   {
      return TryGetSqlScript(this, out scriptStream);
   }

   private ScriptInfo Info { get; }
   private UpdateName Name { get; }

   private ColibriDboSchemaMigrationScripts(IDboSchemaVersionInfo version, ScriptInfo info, UpdateName name)
   {
      Version = version;
      Info = info;
      Name = name;
      Dictionary.Add(Version.GetVersion(), this);
   }

   private ColibriDboSchemaMigrationScripts(IDboSchemaVersionInfo version, SqlScriptInfo sqlScriptInfo) : this(version, sqlScriptInfo, new UpdateName(sqlScriptInfo.FileName))
   {
      
   }

   /// <summary>
   /// The name part uses the record's generated ToString, so it reads like UpdateName { Name =
   /// 1005ResultCodeIndex } inside the quotes.
   /// </summary>
   public override string ToString()
   {
      return $"({Version})|'{Name}'";
   }

   public static ColibriDboSchemaMigrationScripts GetBySchemaVersion(IDboSchemaVersionInfo dboSchemaVersionInfo)
   {
      // Only the concrete DboSchemaVersionInfo is understood; any other implementation becomes
      // null here and ends in the not-found exception.
      return GetBySchemaVersion((dboSchemaVersionInfo as DboSchemaVersionInfo)?.ColibriDboVersion);
   }

   public static ColibriDboSchemaMigrationScripts GetBySchemaVersion(DboVersionNumber schemaVersion)
   {
      // A null version maps to -1, which no instance uses, so null and unknown numbers both throw.
      return Dictionary.GetValueOrDefault(schemaVersion?.VersionNumber ?? -1) ?? throw new Exception($"Could not find schema version '{schemaVersion}'");
   }


   private static bool TryGetSqlScript(ColibriDboSchemaMigrationScripts colibriDboSchemaMigrationScripts, out Stream scriptStream)
   {
      // Every instance here is built with SqlScriptInfo, so the false branch is reached only for
      // another ScriptInfo kind.
      var sqlScriptInfo = colibriDboSchemaMigrationScripts.Info as SqlScriptInfo;
      if (sqlScriptInfo is null)
      {
         scriptStream = null!;
         return false;
      }

      var fileName = sqlScriptInfo.FileName;
      var resourcePath = $"MigrationScripts.{fileName}.sql";
      // This overload prefixes the name with Type's namespace, so the 1001 script is looked up as
      // Selratia.Persistence.SqlServer.Migration.MigrationScripts.1001BandpassCorrectionAttribute.sql.
      // A missing resource throws rather than returning false, and nothing here disposes the
      // stream.
      var stream = Type.Assembly.GetManifestResourceStream(Type, resourcePath) ?? throw new Exception($"Could not load upgrade script '{colibriDboSchemaMigrationScripts}'");
      scriptStream = stream;
      return true;
   }

   private abstract record ScriptInfo;

   private record SqlScriptInfo(string FileName) : ScriptInfo;

   private record UpdateName(string Name);
}
