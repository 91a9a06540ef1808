/*
 * Builds ColibriDatabaseConnection settings, each starting from CreateDefault, which gives a new
 * sequential Oid and local data access. A connection string is either taken as a web address or
 * parsed with DbConnectionStringBuilder. Alias keys are tried in order to find the server,
 * database, credentials, encryption and pool sizes. The integrated security value picks Windows or
 * SQL Server authentication. The string builder and validator injected here are handed to every
 * new connection. A schema is written only when one is given, so otherwise the connection keeps
 * its own default.
 */
using System.Data.Common;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.Factories.Persistence
{
    /// <summary>
    /// Creates database connection settings: from SQL Server connection strings, from a web access
    /// address, from single values, or as a copy of another connection. Every new connection gets
    /// a sequential Oid and the default schema unless one is given.
    /// </summary>
    public class ColibriDbConnectionFactory : IColibriDbConnectionFactory
    {
        /// <summary>
        /// This field and the validator are passed to each connection in CreateDefault and are not
        /// called by the factory itself.
        /// </summary>
        private readonly IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder;
        private readonly IColibriDbConnectionValidator colibriDbConnectionValidator;

        public ColibriDbConnectionFactory(IColibriDbConnectionStringBuilder colibriDbConnectionStringBuilder,
            IColibriDbConnectionValidator colibriDbConnectionValidator)
        {
            this.colibriDbConnectionStringBuilder = colibriDbConnectionStringBuilder;
            this.colibriDbConnectionValidator = colibriDbConnectionValidator;
        }

        /// <summary>
        /// An http(s) address makes a web access connection; otherwise "Integrated Security"
        /// decides between Windows and SQL Server authentication.
        /// </summary>
        public ColibriDatabaseConnection CreateFromConnectionString(string connectionString, DbSchema schema = null)
        {
            if (connectionString.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                connectionString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return CreateWebConnection(new Uri(connectionString), schema);
            }

            // DbConnectionStringBuilder matches keys without regard to case, and a malformed
            // string throws when assigned here.
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Of the two aliases, the first one that holds a value wins.
            var integratedSecurity = GetValue(builder, "Integrated Security", "Trusted_Connection");
            // Only true, sspi or yes, in any case, mean Windows authentication. A missing key or
            // "false" leads to SQL Server authentication. For example,
            // "Server=db;Trusted_Connection=Yes" gives a trusted connection.
            return integratedSecurity != null &&
                   (integratedSecurity.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                    integratedSecurity.Equals("sspi", StringComparison.OrdinalIgnoreCase) ||
                    integratedSecurity.Equals("yes", StringComparison.OrdinalIgnoreCase))
                ? CreateTrustedFromConnectionString(connectionString, schema)
                : CreateWithSqlServerAuthFromConnectionString(connectionString, schema);
        }

        public ColibriDatabaseConnection CreateTrustedFromConnectionString(string connectionString, DbSchema schema = null)
        {
            return CreateFromParsed(connectionString, DatabaseConnectionTypeSafe.WindowsAuthentication, schema);
        }

        public ColibriDatabaseConnection CreateWithSqlServerAuthFromConnectionString(string connectionString, DbSchema schema = null)
        {
            return CreateFromParsed(connectionString, DatabaseConnectionTypeSafe.SqlServerAuthentication, schema);
        }

        public ColibriDatabaseConnection CreateWebConnection(Uri uri, DbSchema schema = null)
        {
            var connection = CreateDefault();
            connection.Mode = DbAccessMode.WebApiDataAccess;
            // The full address is stored both as the Server text and as BaseUri. Mode is switched
            // to web access after CreateDefault set it to local.
            connection.Server = uri.ToString();
            connection.BaseUri = uri;
            SetSchema(connection, schema);
            return connection;
        }

        public ColibriDatabaseConnection Create(string serverName, string databaseName,
            DatabaseConnectionTypeSafe connectionType, string sqlUserIdPrivileged, string sqlPasswordPrivileged,
            string sqlUserId, string sqlPassword, bool encrypt, bool trustServerCertificate, int? minPoolSize,
            int? maxPoolSize, DbSchema schema = null)
        {
            var connection = CreateDefault();
            connection.Server = serverName;
            connection.Catalog = databaseName;
            // Only the IsTrustedSqlConnection flag of the connection type is stored.
            connection.IsTrustedSqlConnection = connectionType.IsTrustedSqlConnection;
            connection.SqlUserIdPrivileged = sqlUserIdPrivileged;
            connection.SqlPasswordPrivileged = sqlPasswordPrivileged;
            connection.SqlUserId = sqlUserId;
            // The given password goes into SqlDecryptedPassword, and this overload sets no
            // encrypted form.
            connection.SqlDecryptedPassword = sqlPassword;
            connection.Encrypt = encrypt;
            connection.TrustServerCertificate = trustServerCertificate;
            connection.MinPoolSize = minPoolSize;
            connection.MaxPoolSize = maxPoolSize;
            SetSchema(connection, schema);
            return connection;
        }

        /// <summary>
        /// Copies every setting, the Oid included, so the copy equals the original.
        /// </summary>
        public ColibriDatabaseConnection Create(IReadonlyColibriDbConnection readonlyColibriDbConnection)
        {
            // Goes through the full overload, so a null DbSchema on the source leaves the copy's
            // default schema in place.
            var source = readonlyColibriDbConnection;
            return Create(source.Mode, source.Server, source.Catalog, source.GetConnectionType(), source.SqlUserId,
                source.SqlEncryptedPassword, source.SqlDecryptedPassword, source.UseWindowsIdentityForColibriLogin,
                source.SqlUserIdPrivileged, source.SqlPasswordPrivileged, source.BaseUri, source.ForceLoginWindow,
                source.DbVersion, source.Oid, source.Encrypt, source.TrustServerCertificate, source.MinPoolSize,
                source.MaxPoolSize, source.DbSchema);
        }

        /// <summary>
        /// A local connection with nothing set yet.
        /// </summary>
        public ColibriDatabaseConnection CreateDefault()
        {
            // Every call makes a new sequential Oid. The other overloads set their fields on top
            // of this local, unset connection.
            return new ColibriDatabaseConnection(colibriDbConnectionStringBuilder, colibriDbConnectionValidator)
            {
                Oid = SequentialGuidCreator.NewGuid(),
                Mode = DbAccessMode.LocalDataAccess
            };
        }

        public ColibriDatabaseConnection Create(DbAccessMode mode, string server, string catalog,
            DatabaseConnectionTypeSafe connectionType, string sqlUserId, string sqlEncryptedPassword,
            string sqlDecryptedPassword, bool useWindowsIdentityForColibriLogin, string sqlUserIdPrivileged,
            string sqlPasswordPrivileged, Uri baseUri, bool forceLoginWindow, string dbVersion,
            Guid? connectionOid, bool encrypt, bool trustServerCertificate,
            int? minPoolSize, int? maxPoolSize, DbSchema schema = null)
        {
            var connection = CreateDefault();
            // A null connectionOid keeps the Oid that CreateDefault just generated.
            connection.Oid = connectionOid ?? connection.Oid;
            connection.Mode = mode;
            connection.Server = server;
            connection.Catalog = catalog;
            connection.IsTrustedSqlConnection = connectionType.IsTrustedSqlConnection;
            connection.SqlUserId = sqlUserId;
            connection.SqlEncryptedPassword = sqlEncryptedPassword;
            connection.SqlDecryptedPassword = sqlDecryptedPassword;
            connection.UseWindowsIdentityForColibriLogin = useWindowsIdentityForColibriLogin;
            connection.SqlUserIdPrivileged = sqlUserIdPrivileged;
            connection.SqlPasswordPrivileged = sqlPasswordPrivileged;
            // A null baseUri leaves the BaseUri the new connection already has.
            if (baseUri != null)
            {
                connection.BaseUri = baseUri;
            }
            connection.ForceLoginWindow = forceLoginWindow;
            connection.DbVersion = dbVersion;
            connection.Encrypt = encrypt;
            connection.TrustServerCertificate = trustServerCertificate;
            connection.MinPoolSize = minPoolSize;
            connection.MaxPoolSize = maxPoolSize;
            SetSchema(connection, schema);
            return connection;
        }

        private ColibriDatabaseConnection CreateFromParsed(string connectionString,
            DatabaseConnectionTypeSafe connectionType, DbSchema schema)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // For Windows authentication the user and password are not read, so any given in the
            // string are dropped. The privileged credentials are always null on this path.
            var trusted = connectionType.IsTrustedSqlConnection;
            return Create(
                GetValue(builder, "Data Source", "Server", "Address", "Addr", "Network Address"),
                GetValue(builder, "Initial Catalog", "Database"),
                connectionType,
                null,
                null,
                trusted ? null : GetValue(builder, "User ID", "UID", "User"),
                trusted ? null : GetValue(builder, "Password", "PWD"),
                IsTrue(GetValue(builder, "Encrypt")),
                IsTrue(GetValue(builder, "TrustServerCertificate", "Trust Server Certificate")),
                ToInt(GetValue(builder, "Min Pool Size")),
                ToInt(GetValue(builder, "Max Pool Size")),
                schema);
        }

        private static void SetSchema(ColibriDatabaseConnection connection, DbSchema schema)
        {
            // A null schema leaves Schema unchanged. Otherwise the schema's ToString text is
            // stored.
            if (schema != null)
            {
                connection.Schema = schema.ToString();
            }
        }

        private static string GetValue(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (var key in keys)
            {
                // Keys are tried in the order given, and a key that is present with a null value
                // is skipped. For example, "Database=Sales" looked up with Initial Catalog and
                // then Database returns "Sales".
                if (builder.TryGetValue(key, out var value) && value != null)
                {
                    return value.ToString();
                }
            }
            return null;
        }

        private static bool IsTrue(string value)
        {
            // Only true or yes in any case count here. Unlike the integrated security check, sspi
            // is not accepted.
            return value != null && (value.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                                     value.Equals("yes", StringComparison.OrdinalIgnoreCase));
        }

        private static int? ToInt(string value)
        {
            // TryParse fails on null, empty or non-numeric text, which gives null. For example,
            // "Min Pool Size=5" gives 5 and "abc" gives null.
            return int.TryParse(value, out var result) ? result : null;
        }
    }
}
