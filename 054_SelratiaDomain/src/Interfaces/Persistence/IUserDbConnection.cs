/*
 * Holds one user's connection state: credentials, the chosen read-only database connection, an
 * optional web API endpoint and port, a restore-in-progress flag, and SAML or claims-based
 * identity data. Setter and TrySet methods change this state, and the getters read it back.
 */
using Selratia.Domain.Constants;
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IUserDbConnection
{
  string ColibriUserId { get; }
  string ColibriEncryptedPassword { get; }
  string WebApiDbAccessAbsolutePath { get; }
  int WebApiDbAccessPort { get; }
  bool DbConnectionInitialised { get; }
  IReadonlyColibriDbConnection ReadonlyColibriDbConnection { get; }
  bool IsWebApiDbAccess { get; }
  bool IsRestoreInProgress { get; }
  void SetRestoreInProgress(bool inProgress);
  /// <summary>
  /// The two overloads accept either a raw connection string or a connection object, and the bool
  /// result tells the caller whether the connection was taken.
  /// </summary>
  bool TrySetColibriDbConnection(string connectionString);
  bool TrySetColibriDbConnection(IReadonlyColibriDbConnection colibriDbConnection);
  void SetColibriUserCredentials(string userId, string encryptedPassword);
  void SetWebApiDbAccessUri(string absolutePath, int port);
  ColibriLoginEnum GetLoginEnum();
  void SetSamlSsoResponse(string samlResponse);
  void SetAadb2c(ClaimsPrincipal claimsPrincipal);
  ClaimsPrincipal GetAdClaimsPrincipal();
  string GetSamlSsoResponse();
}
