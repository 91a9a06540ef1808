/*
 * Acts as a credential reader holding nothing: lookups yield empty strings for any server name,
 * and AddDatabaseUserPw discards what it is given.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.AspNet {
  public class DummyDbConfigReader : IConfigReader {

    public string GetDatabaseUserId(string serverName) { return ""; }
    public string GetDatabasePassword(string serverName) { return ""; }
    public void AddDatabaseUserPw(string serverName, string userId, string password) { }

    /// <summary>
    /// Both out parameters get empty strings, so callers can use them without null checks.
    /// </summary>
    public void GetDatabaseUserPw(string serverName, out string userId, out string password) {
      userId = "";
      password = "";
    }

    public void InitServerAccessList() { }

  }
}
