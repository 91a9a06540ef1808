using System.IO;
using System.Reflection;
using JetBrains.Annotations;

namespace Selratia.Persistence.SqlServer.Migration
{
	/// <summary>
	///     Collection of all hard migrated schema scripts
	/// </summary>
	/// <remarks>
	///     For convenience of easy visual comparison we keeping the SQL script files in the product codebase. These won't be
	///     included in the build for the on-premise installer package or server deployment package. Only the compressed cumulative SQL
	///     script will be included.
	/// </remarks>
	[UsedImplicitly]
	public class LegacySqlScriptLoader
	{
		public Stream GetLegacyUpdateScript( int dbVersion )
		{
			// For dbVersion 12 this looks up the embedded resource "LegacySql.Colibri_12.sql" in
			// this type's namespace; a missing resource yields null.
			var filename = $"Colibri_{dbVersion}.sql";
			var myType = GetType();
			return myType.Assembly.GetManifestResourceStream( myType, $"LegacySql.{filename}" );
		}
	}
}
