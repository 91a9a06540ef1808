/*
 * Implements the config reader interface with placeholders only: each of the four members throws
 * NotImplementedException, so any call to read or store database user credentials fails at run
 * time.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Services.Legacy.Database;

internal class DummyConfigReader : IConfigReader
{
    public string GetDatabaseUserId(string serverName)
    {
        throw new NotImplementedException();
    }

    public string GetDatabasePassword(string serverName)
    {
        throw new NotImplementedException();
    }

    public void AddDatabaseUserPw(string serverName, string userId, string password)
    {
        throw new NotImplementedException();
    }

    public void GetDatabaseUserPw(string serverName, out string userId, out string password)
    {
        throw new NotImplementedException();
    }
}
