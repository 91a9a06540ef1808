/*
 * Declares database connection tests. Some take explicit server, catalog and credentials with
 * encryption and certificate-trust flags, and others take an IReadonlyColibriDbConnection. The
 * synchronous checks return a boolean, the async check returns a boolean with a string, and
 * GetColibriDatabaseList returns a database list that may be null.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Services;

public interface IDatabaseConnectionService
{
    /// <summary>
    /// This overload also takes a connection type and a DbSchema alongside the credentials.
    /// </summary>
    bool CheckConnection(string serverName, string databaseName,
        string userId, string password, DatabaseConnectionTypeSafe connectionType, bool encrypt, bool trustServerCertificate, DbSchema schema);

    /// <summary>
    /// Takes a data source and database name with no user credentials.
    /// </summary>
    bool CheckConnection(string dataSource, string database, DatabaseConnectionTypeSafe connectionType, bool encrypt, bool trustServerCertificate);
    bool CheckOrdinaryConnection(string server, string catalog, string sqlUserId, string sqlUserPassword, bool encrypt, bool trustServerCertificate);
    bool CanConnect(string server, string catalog, string sqlUserId, string sqlUserPassword, bool encrypt, bool trustServerCertificate);
    /// <summary>
    /// The privileged flag defaults to false.
    /// </summary>
    bool CheckConnection(IReadonlyColibriDbConnection dbConnection, bool privileged = false);

    Task<Tuple<bool, string>> CheckConnectionAsync(IReadonlyColibriDbConnection dbConnection,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Releasing legacy option to check connectionType to Legacy database!
    /// </summary>
    /// <param name="serverName"></param>
    /// <param name="genericUserId"></param>
    /// <param name="genericPassword"></param>
    /// <param name="encrypt"></param>
    /// <param name="trustServerCertificate"></param>
    /// <returns></returns>
    Legacy.ColibriDatabaseListDS? GetColibriDatabaseList(string serverName, string genericUserId, string genericPassword, bool encrypt, bool trustServerCertificate);
}
