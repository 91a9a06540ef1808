/*
 * Reads the database's version row once, in the constructor, and exposes its columns as read-only
 * fields, then fetches schema version info through a repository obtained from the service locator.
 * The free-text Version column also carries markers: DONOTUPDATE, an ALLOWEDPROCEDURESVERSIONS
 * list, and PUBLISHER= and PUBLICATION= entries that the members below parse out. ToString joins
 * the numeric parts and the repository version with dots.
 */
using System;
using Selratia.DataLayer;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Persistence.SqlServer.Legacy;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;
using Task = System.Threading.Tasks.Task;

namespace Selratia.BusinessLayer
{
    public class DatabaseVersion
    {
        public readonly string Version;
        public readonly int Major;
        public readonly int Minor;
        public readonly int Build;
        public readonly int Revision;
        public readonly int SchemaVersion;
        public readonly int ProceduresVersion;
        public readonly string MdfPath;
        public readonly string SqlServerVersion;
        public DboSchemaVersionInfo VersionInfo { get; }
        public bool DoNotUpdate { get; }

        public DatabaseVersion()
        {
            // Columns are read by position, so their order in the single result row matters:
            // Version, Major, Minor, Build, Revision, SchemaVersion, and then the optional ones.
            var parameters = DataLayerBase.CreateDataHelper().ExecuteReaderOneRow(
                    Query.Create("usp_Colibri_Info"));
            
            Version = (string)parameters[0];
            Major = Convert.ToInt32(parameters[1]);
            Minor = Convert.ToInt32(parameters[2]);
            Build = Convert.ToInt32(parameters[3]);
            Revision = Convert.ToInt32(parameters[4]);
            SchemaVersion = Convert.ToInt32(parameters[5]);

            // A row with only six columns reuses SchemaVersion as ProceduresVersion; a schema
            // value of 42, for example, yields 42 for both.
            if (parameters.Length > 6)
            {
                ProceduresVersion = Convert.ToInt32(parameters[6]);
            }
            else
            {
                ProceduresVersion = Convert.ToInt32(parameters[5]);
            }

            // The path and server details are set only when at least eleven columns come back;
            // otherwise both stay null. A null server part becomes empty text between the ", "
            // separators.
            if (parameters.Length > 10)
            {
                MdfPath = parameters[7].ToString();
                SqlServerVersion = parameters[8]?.ToString() + ", " + parameters[9]?.ToString() + ", " + parameters[10]?.ToString();
            }
            DoNotUpdate = Version.Contains("DONOTUPDATE");

            IStatusRepository sr = 
                ServiceLocator.ObjectFactory.Create<IStatusRepository>();

            // The async repository call runs on the thread pool and is waited on through Result,
            // which blocks the constructor; a failure surfaces here wrapped in an
            // AggregateException.
            var versionInfo = Task.Run(() => sr.GetDbVersionAsync()).Result;
            VersionInfo = versionInfo;
        }

        /// <summary>
        /// For example, 3.1.0.7.42.43 followed by '.' and whatever VersionInfo.GetVersion returns.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(Major);
            sb.Append('.');
            sb.Append(Minor);
            sb.Append('.');
            sb.Append(Build);
            sb.Append('.');
            sb.Append(Revision);
            sb.Append('.');
            sb.Append(SchemaVersion);
            sb.Append('.');
            sb.Append(ProceduresVersion);
            sb.Append('.');
           sb.Append(VersionInfo.GetVersion());

            return sb.ToString();
        }

        public bool ContainsAllowedProceduresVersion(int proceduresVersion)
        {
            // The list is taken from the text after the keyword's length of leading characters and
            // split on commas; entries that fail int.TryParse are skipped.
            // "ALLOWEDPROCEDURESVERSIONS12,13,x" with 13 returns true.
            if (Version.Contains("ALLOWEDPROCEDURESVERSIONS"))
            {
                string[] allowedProceduresVersions = Version.Substring(
                    "ALLOWEDPROCEDURESVERSIONS".Length,
                    Version.Length - "ALLOWEDPROCEDURESVERSIONS".Length).Split(',');
                foreach (string s in allowedProceduresVersions)
                {
                    if (int.TryParse(s, out int value))
                    {
                        if (value == proceduresVersion)
                        {
                            return true;
                        }
                    }
                }

            }

            return false;
        }

        public string Publisher
        {
            get
            {
                // Returns empty text when the case-sensitive marker is missing; otherwise it
                // returns the text after the first PUBLISHER= up to the next ';', so
                // "PUBLISHER=SRV1;" gives "SRV1".
                if (!(Version.Contains("PUBLISHER=")))
                    return "";
                var value = (Version.Substring(Version.IndexOf("PUBLISHER=", StringComparison.Ordinal) + "PUBLISHER=".Length));
                value = value.Substring(0, value.IndexOf(';'));
                return value;
            }
        }

        public string Publication
        {
            get
            {
                // Parsed the same way as Publisher, using the PUBLICATION= marker.
                if (!(Version.Contains("PUBLICATION=")))
                    return "";
                var value = (Version.Substring(Version.IndexOf("PUBLICATION=", StringComparison.Ordinal) + "PUBLICATION=".Length));
                value = value.Substring(0, value.IndexOf(';'));
                return value;
            }
        }
    }
}
