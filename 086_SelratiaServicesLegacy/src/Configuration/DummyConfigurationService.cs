/*
 * Implements IConfigurationService with methods that each throw NotImplementedException when
 * called; IsElevated has no setter and is never assigned, so it always reads false.
 */
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Services;

using System;


namespace Selratia.Services.Legacy.Configuration;

internal class DummyConfigurationService : IConfigurationService
{
    /// <summary>
    /// Callers get the exception rather than a false result, so no error text ever comes back
    /// through the out parameter.
    /// </summary>
    public bool UpdateSqlConnectionString(string appConfig, ColibriDatabaseConnection colibriDatabaseConnection, out string error)
    {
        throw new NotImplementedException();
    }

    public bool GrantDatabaseAccess(ColibriDatabaseConnection colibriDatabaseConnection, string user, out string error)
    {
        throw new NotImplementedException();
    }

    public bool ChangeServiceAccount(string serviceName, string username, string password, out string error)
    {
        throw new NotImplementedException();
    }

    public bool IsElevated {get; }

    public string GetWindowsUserId()
    {
        throw new NotImplementedException();
    }

    public bool RunElevated(out string error)
    {
        throw new NotImplementedException();
    }
}
