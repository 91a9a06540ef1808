/*
 * Answers every database credential query with empty strings and ignores additions, so no server
 * name ever gets stored credentials.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.AspNet {
  public class DummyConfigReader : IConfigReader {

    public string GetDatabaseUserId(string serverName) { return ""; }
    public string GetDatabasePassword(string serverName) { return ""; }
    public void AddDatabaseUserPw(string serverName, string userId, string password) { }
    /// <summary>
    /// Both out values are assigned empty strings, not null.
    /// </summary>
    public void GetDatabaseUserPw(string serverName, out string userId, out string password) {
      userId = "";
      password = "";
    }

    public void InitServerAccessList() { }
  }
}
