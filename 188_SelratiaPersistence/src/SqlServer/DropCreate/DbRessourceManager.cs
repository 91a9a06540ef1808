/*
 * Exposes SQL scripts embedded in this assembly as streams, finding each one by a manifest
 * resource name made of this class's namespace and a script file name. Each property getter opens
 * a new stream on every access, and the caller must dispose it. The getters return null when no
 * resource has that name. StoredProceduresString reads one of these streams to the end and
 * disposes it. The stream can be read only once.
 */
using System.Reflection;
using System.IO;

namespace Selratia.Persistence.SqlServer.DropCreate
{
	public class DbRessourceManager
	{
		/// <summary>
		/// Captured once, so resources are always looked up in the assembly this class is compiled
		/// into, not in the caller's assembly.
		/// </summary>
		private static readonly Assembly ExecutingAssembly = Assembly.GetExecutingAssembly();

		public static Stream SchemaStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBSchema.sql")); }
		}

		public static Stream Schema324Stream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBSchema324.sql")); }
		}

		public static Stream StoredProceduresStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBProcedures.sql")); }
		}

		public static string StoredProceduresString
		{
			get
			{
				// Disposing the reader also closes the underlying resource stream. A missing
				// resource gives a null stream, which the StreamReader constructor rejects with an
				// exception.
				using (var sr = new StreamReader(StoredProceduresStream))
				{
					return sr.ReadToEnd();
				}
			}
		}

		public static Stream StoredProcedures457Stream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBProcedures457.sql")); }
		}

		public static Stream BackupStoredProceduresStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriBackupStoredProcedures.sql")); }
		}

		public static Stream DropStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDrop.sql")); }
		}

		public static Stream DropViewsStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDropViews.sql")); }
		}

		public static Stream DropStoredProceduresStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDropStoredProcedures.sql")); }
		}

		public static Stream DropAllTablesStream
		{
			// Loads ColibriDropOthers.sql. The file name differs from the property name.
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDropOthers.sql")); }
		}

		public static Stream OptimizationStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBOptimization.sql")); }
		}

		public static Stream ReplicationStream
		{
			get { return ExecutingAssembly.GetManifestResourceStream(GetFullRessourceName("ColibriDBReplication.sql")); }
		}

		/// <summary>
		/// Example: "ColibriDBSchema.sql" becomes
		/// "Selratia.Persistence.SqlServer.DropCreate.ColibriDBSchema.sql". Scripts must be
		/// embedded under this namespace prefix, so renaming the namespace breaks every lookup.
		/// </summary>
		private static string GetFullRessourceName(string ressourceName)
		{
			return string.Format("{0}.{1}", typeof(DbRessourceManager).Namespace, ressourceName);
		}
	}
}
