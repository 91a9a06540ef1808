/*
 * Reads backup metadata stored as newline-separated text, either from a zip entry or from any
 * stream, and exposes each line as a read-only property. The first line is always read; later
 * lines are read only if the text has them, so older, shorter metadata still loads. Any error
 * while reading is logged rather than thrown, leaving unread fields at their defaults.
 * GetDboSchemaVersionInfo turns the parsed values into a schema version description.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Selratia.Domain.Tuples;
using ICSharpCode.SharpZipLib.Zip;
using log4net;

namespace Selratia.Database
{
    public class BackupInfo
    {
        private readonly int versionNumber;
        private readonly DateTime? backupDate;
        private readonly int databaseSchemaVersion;
        private readonly string? connectionString;
        private readonly string? colibriUser;
        private readonly string? windowsUser;
        private readonly string? machineName;
        private readonly string? colibriVersion;
        private readonly int databaseProceduresVersion;
        private readonly DboVersionNumber? colibriDboVersion;
      
        /// <summary>
        /// Opens the entry's stream and passes it to the stream constructor, which does all the
        /// parsing.
        /// </summary>
        public BackupInfo(ZipFile zipFile, ZipEntry zipEntry) : this(zipFile.GetInputStream(zipEntry))
        {
        }

        public BackupInfo(Stream inputStream)
        {
            try
            {
                ArgumentNullException.ThrowIfNull(inputStream);

                // The text is split on '\n' only, so lines ending in "\r\n" keep the '\r' in the
                // text fields. A trailing newline produces an extra empty element, which is read
                // as the next field.
                string[] lines = new StreamReader(inputStream, Encoding.ASCII).ReadToEnd().Split('\n');
                versionNumber = Int32.Parse(lines[0]);

                if (lines.Length > 1)
                {
                    backupDate = DateTime.Parse(lines[1], CultureInfo.InvariantCulture);
                }
                if (lines.Length > 2)
                {
                    databaseSchemaVersion = Int32.Parse(lines[2]);
                }
                if (lines.Length > 3)
                {
                    connectionString = lines[3];
                }
                if (lines.Length > 4)
                {
                    colibriUser = lines[4];
                }
                if (lines.Length > 5)
                {
                    windowsUser = lines[5];
                }
                if (lines.Length > 6)
                {
                    machineName = lines[6];
                }
                if (lines.Length > 7)
                {
                    colibriVersion = lines[7];
                }
                // With fewer than nine lines the procedures version copies the schema version,
                // e.g. 8 lines with schema 42 gives procedures 42.
                databaseProceduresVersion = lines.Length > 8 ? Int32.Parse(lines[8]) : databaseSchemaVersion;

                if (lines.Length > 9)
                {
                    // A tenth line that is not an integer or fails DboVersionNumber.IsValid leaves
                    // colibriDboVersion null.
                    var v = int.TryParse(lines[9], out var vv) ? (int?)vv : null;
                    colibriDboVersion = DboVersionNumber.IsValid(v) ? new DboVersionNumber(v.Value) : null;
                }
            }
            catch (Exception exc)
            {
                // Fields parsed before the failure keep their values, and the remaining fields
                // stay null or zero.
                LogManager.GetLogger(typeof(BackupInfo)).Error(exc);
            }
        }

        /// <summary>
        /// Uses the DBO version when the tenth line gave a valid one, and otherwise the schema and
        /// procedures integers.
        /// </summary>
        public DboSchemaVersionInfo GetDboSchemaVersionInfo()
        {
            if(colibriDboVersion != null)
                return new DboSchemaVersionInfo(colibriDboVersion);
            return new DboSchemaVersionInfo(databaseSchemaVersion, databaseProceduresVersion);
        }

        public int VersionNumber => versionNumber;
        public DateTime? BackupDate => backupDate;
        public int DatabaseSchemaVersion => databaseSchemaVersion;
        public string? ConnectionString => connectionString;
        public string? ColibriUser => colibriUser;
        public string? WindowsUser => windowsUser;
        public string? MachineName => machineName;
        public string? ColibriVersion => colibriVersion;
        public int DatabaseProceduresVersion => databaseProceduresVersion;
    }
}
