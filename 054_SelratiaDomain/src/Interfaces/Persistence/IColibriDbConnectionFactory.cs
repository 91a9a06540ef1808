/*
 * Declares ways to build a ColibriDatabaseConnection. Sources include a connection string with
 * default, trusted or SQL Server authentication, a web URI, a copy of a read-only connection, a
 * default instance, or explicit server, credential, encryption and pool settings. Every creation
 * method except the copy and default ones takes an optional DbSchema that defaults to null.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriDbConnectionFactory
{
    ColibriDatabaseConnection CreateFromConnectionString(string connectionString, DbSchema schema = null);
    ColibriDatabaseConnection CreateTrustedFromConnectionString(string connectionString, DbSchema schema = null);
    ColibriDatabaseConnection CreateWithSqlServerAuthFromConnectionString(string connectionString, DbSchema schema = null);
    ColibriDatabaseConnection CreateWebConnection(System.Uri uri, DbSchema schema = null);
    ColibriDatabaseConnection Create(string serverName, string databaseName, DatabaseConnectionTypeSafe connectionType,
        string sqlUserIdPrivileged, string sqlPasswordPrivileged, string sqlUserId, string sqlPassword, bool encrypt,
        bool trustServerCertificate, int? minPoolSize, int? maxPoolSize, DbSchema schema = null);

    ColibriDatabaseConnection Create(IReadonlyColibriDbConnection readonlyColibriDbConnection);
    ColibriDatabaseConnection CreateDefault();
    /// <summary>
    /// This overload takes both the encrypted and the decrypted password, plus the access mode,
    /// base URI, version text and an optional connection id.
    /// </summary>
    ColibriDatabaseConnection Create(DbAccessMode mode, string server, string catalog,
        DatabaseConnectionTypeSafe connectionType, string sqlUserId, string sqlEncryptedPassword,
        string sqlDecryptedPassword, bool useWindowsIdentityForColibriLogin, string sqlUserIdPrivileged,
        string sqlPasswordPrivileged, System.Uri baseUri, bool forceLoginWindow, string dbVersion,
        System.Guid? connectionOid, bool encrypt, bool trustServerCertificate,
        int? minPoolSize, int? maxPoolSize, DbSchema schema = null);
}
