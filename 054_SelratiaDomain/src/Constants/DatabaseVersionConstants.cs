using Selratia.Domain.Tuples;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Database schema versions the application knows: databases at or below the backup (bacpac)
    /// threshold still use the legacy two-number schema; each migration script after it raises the
    /// modern version number by one, up to the version this application expects.
    /// </summary>
    public static class DatabaseVersionConstants
    {
        /// <summary>
        /// The last version of the legacy schema; modern version numbers start above it.
        /// </summary>
        public static readonly DboVersionNumber BacpacThresholdVersionNumber = new DboVersionNumber(1000);

        /// <summary>
        /// The schema version of the last migration script (1009, the user group labels).
        /// </summary>
        public static readonly DboVersionNumber CurrentAppVersion = new DboVersionNumber(1009);

        public static readonly DboSchemaVersionInfo CurrentAppVersionInfo = new DboSchemaVersionInfo(CurrentAppVersion);
    }
}
