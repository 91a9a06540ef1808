using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Proxy for a Database connection.
/// </summary>
public interface IReadonlyColibriDbConnection : IReadOnlyDbConnection
{
   /// <summary>
   /// Id of the DB-connection.
   /// </summary>
   Guid Oid { get; }

   /// <summary>
   /// The encrypted connection string (plain + password) of the DB-connection.
   /// </summary>
   string ConnectionStringPrivileged { get; }

   /// <summary>
   /// The name of the server.
   /// </summary>
   string? Server { get; }

   /// <summary>
   /// The name of the catalog (aka. database).
   /// </summary>
   string? Catalog { get; }
   /// <summary>
   /// The sql user id to connect to the database server.
   /// </summary>
   string? SqlUserId { get; }
   /// <summary>
   /// The encrypted sql password belonging to the userName to connect with. 
   /// </summary>
   string? SqlEncryptedPassword { get; }

   /// <summary>
   /// The decrypted sql password belonging to the userName to connect with. 
   /// </summary>
   string? SqlDecryptedPassword { get; }

   /// <summary>
   /// The privileged sql user id to connect to the database server.
   /// </summary>
   string? SqlUserIdPrivileged { get; }

   /// <summary>
   /// The privileged sql password belonging to the userName to connect with. 
   /// </summary>
   string? SqlPasswordPrivileged { get; }

   /// <summary>
   /// The display name of this DB-connection.
   /// </summary>
   string? DisplayName { get; }
   /// <summary>
   /// The db version (actual schema version).
   /// </summary>
   string? DbVersion { get; }
   /// <summary>
   /// The DatabaseConnectionType of this connection.
   /// </summary>
   DatabaseConnectionTypeSafe GetConnectionType();

   /// <summary>
   /// Determines whether this is a trusted SQL connection or not.
   /// </summary>
   bool IsTrustedSqlConnection { get; }

   /// <summary>
   /// Determines whether the SQL data should be encrypted when transmitted.
   /// </summary>
   bool Encrypt { get; }

   /// <summary>
   /// Determines whether a TLS encrypted connection shall trust the server certificate.
   /// </summary>
   bool TrustServerCertificate { get; }

   /// <summary>
   /// May be <see langword="null"/>, if not applicable.
   /// </summary>
   int? MinPoolSize { get; }

   /// <summary>
   /// May be <see langword="null"/>, if not applicable.
   /// </summary>
   int? MaxPoolSize { get; }
   
   /// <summary>
   /// Determines if this instance is the default Colibri SQLServer instance.
   /// </summary>
   bool IsColibriDefaultSqlServerInstance { get; }

   /// <summary>
   /// If <code>true</code> Windows identification will be used and the <see cref="SqlUserId"/> and <see cref="SqlEncryptedPassword"/> will be ignored.
   /// </summary>
   bool UseWindowsIdentityForColibriLogin { get; }
   
   /// <summary>
   /// Determines whether the connection is a web access connection or not.
   /// </summary>
   bool IsWebAccessConnection { get; }

   /// <summary>
   /// Determines whether the login shall be performed from login window regardless if impersonation is enabled.
   /// </summary>
   bool ForceLoginWindow { get; }
   
   /// <summary>
   /// Base uri for this connection.
   /// </summary>
   Uri? BaseUri { get; }

   /// <summary>
   /// Determines the database schema.
   /// </summary>
   DbSchema DbSchema { get; }

   /// <summary>
   /// Determines the connection mode.
   /// </summary>
   DbAccessMode Mode { get; }
}
