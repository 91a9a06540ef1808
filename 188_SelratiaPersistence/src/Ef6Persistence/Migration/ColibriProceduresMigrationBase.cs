/*
 * Same as the schema base, but prefixes script names with "ProceduresMigrations." and hides the
 * base ExecuteSqlScript.
 */
using Selratia.Persistence.Ef6Persistence.Interfaces;

namespace Selratia.Persistence.Ef6Persistence.Migration
{
	internal abstract class ColibriProceduresMigrationBase : ColibriMigrationBase
	{
		protected void ExecuteSqlScript(IEf6DbContext ctx, string scriptFilename)
		{
			scriptFilename = "ProceduresMigrations." + scriptFilename;
			base.ExecuteSqlScript(ctx, scriptFilename);
		}
	}
}
