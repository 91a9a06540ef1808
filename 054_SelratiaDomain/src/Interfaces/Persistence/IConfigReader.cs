namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Interface for reading Colibri server access credentials.
/// </summary>
public interface IConfigReader
{
   /// <summary>
   /// Returns the specified user id by the servername.
   /// </summary>
   /// <param name="serverName">name of the database server.</param>
   string GetDatabaseUserId(string serverName);

   /// <summary>
   /// Returns the specified password by the servername.
   /// </summary>
   /// <param name="serverName">name of the database server.</param>
   string GetDatabasePassword(string serverName);

   /// <summary>
   /// Adds the specified userId and password by the servername.
   /// </summary>
   /// <param name="serverName">name of the database server.</param>
   /// <param name="userId">user id.</param>
   /// <param name="password">password.</param>
   void AddDatabaseUserPw(string serverName, string userId, string password);

   /// <summary>
   /// Gets the specified user id and password by the servername.
   /// </summary>
   /// <param name="serverName">name of the database server.</param>
   /// <param name="userId">user id to be returned.</param>
   /// <param name="password">password to be returned.</param>
   void GetDatabaseUserPw(string serverName, out string userId, out string password);
}
