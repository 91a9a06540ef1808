/*
 * Reads a backup header from a stream as ASCII text and maps it into read-only properties, one
 * field per line by fixed position. Only the first line is required, and each later field is read
 * only when the text has that many lines. A parse error anywhere is logged and swallowed, so the
 * object keeps the fields read before the failure and defaults for the rest.
 * GetDboSchemaVersionInfo then chooses which version data to report.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common
{
    public class BackupInfo
    {
        public BackupInfo(Stream inputStream, IColibriLogger log)
        {
            ArgumentNullException.ThrowIfNull(inputStream, nameof(inputStream));
            ArgumentNullException.ThrowIfNull(log, nameof(log));
            try
            {
                var lines = new StreamReader(inputStream, Encoding.ASCII).ReadToEnd().Split('\n');

                // The first line must be an integer. If it is empty or not numeric, the exception
                // is caught below and every property keeps its default value, such as 0 for the
                // numbers and null for strings and the date.
                VersionNumber = int.Parse(lines[0]);
                if (lines.Length > 1)
                {
                    // The date is parsed with the invariant culture, so the result does not depend
                    // on the machine's regional settings.
                    BackupDate = DateTime.Parse(lines[1], CultureInfo.InvariantCulture);
                }
                if (lines.Length > 2)
                {
                    DatabaseSchemaVersion = int.Parse(lines[2]);
                }
                if (lines.Length > 3)
                {
                    ConnectionString = lines[3];
                }
                if (lines.Length > 4)
                {
                    ColibriUser = lines[4];
                }
                if (lines.Length > 5)
                {
                    WindowsUser = lines[5];
                }
                if (lines.Length > 6)
                {
                    MachineName = lines[6];
                }
                if (lines.Length > 7)
                {
                    ColibriVersion = lines[7];
                }
                // With fewer than nine lines, the procedures version falls back to the schema
                // version. For example, a three-line header with schema 12 gives a procedures
                // version of 12.
                DatabaseProceduresVersion = lines.Length > 8 ? int.Parse(lines[8]) : DatabaseSchemaVersion;
                if (lines.Length > 9)
                {
                    // A tenth line that is not numeric becomes null instead of throwing.
                    // DboVersionNumber.IsValid then decides whether a version is kept; otherwise
                    // ColibriDboVersion stays null.
                    var dboVersionNumberRaw = int.TryParse(lines[9], out var i) ? (int?)i : null;
                    ColibriDboVersion =
                        DboVersionNumber.IsValid(dboVersionNumberRaw)
                            ? new DboVersionNumber(i)
                            : null;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a header that was only partly read
                // still produces an object.
                log.Error("BACKUP INFO  FAILURE ({0})", ex);
            }
        }

        public int VersionNumber { get; }
        public DateTime? BackupDate { get; }
        public int DatabaseSchemaVersion { get; }
        public string ConnectionString { get; }
        public string ColibriUser { get; }
        public string WindowsUser { get; }
        public string MachineName { get; }
        public string ColibriVersion { get; }
        public int DatabaseProceduresVersion { get; }
        private DboVersionNumber? ColibriDboVersion { get; }

        /// <summary>
        /// Uses the dbo version from the tenth line when one was kept; otherwise the info is built
        /// from the schema and procedures version numbers.
        /// </summary>
        public DboSchemaVersionInfo GetDboSchemaVersionInfo()
        {
            if (ColibriDboVersion != null)
            {
                return new DboSchemaVersionInfo(ColibriDboVersion);
            }

            return new DboSchemaVersionInfo(DatabaseSchemaVersion, DatabaseProceduresVersion);
        }
    }
}
