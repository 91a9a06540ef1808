using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Generic Shared Service Methods handling Colibri ApplicationConfiguration
/// </summary>
public interface IConfigurationService
{
    //-------------------------------------------------------------
    // Changing Colibri ApplicationConfiguration assets
    //-------------------------------------------------------------

    /// <summary>
    /// Try to write ConnectionString into colibri.config file and coresponding *.user file
    /// If a *.user file exists in the applicationConfiguration folder, it will be loaded as configuration
    /// and the according part will be updated
    /// </summary>
    /// <param name="appConfig">  application configuration file described by enum Configuration </param>
    /// <param name="colibriDatabaseConnection">  ColibriDatabaseConnection with new login data  </param>
    /// <param name="error">  out contains: if method returns false, reason of problem  </param>
    /// <returns> true if update is success </returns>
    bool UpdateSqlConnectionString(string appConfig, ColibriDatabaseConnection colibriDatabaseConnection, out string error);

    //-------------------------------------------------------------
    // Grant User rights 
    //-------------------------------------------------------------

    /// <summary>
    /// Grant database access rights to another user.
    /// Because of the database settings writing needs higher rights, this is done
    /// by a special Application running as privileged user.
    /// This Application must be in the folder of the calling process or in a depending 
    /// subfolder.
    /// </summary>
    /// <param name="colibriDatabaseConnection">  holding database login credentials  </param>
    /// <param name="user">  account name of user to be granted. Has to be a local user on the executing
    /// machine or a qualified user on the domain </param>
    /// <param name="error">  Reason in case of error.</param>
    /// <returns></returns>
    bool GrantDatabaseAccess(ColibriDatabaseConnection colibriDatabaseConnection, string user, out string error);
    //-------------------------------------------------------------
    // change Service access
    //-------------------------------------------------------------

    /// <summary>
    /// change Service access to new user, password
    /// </summary>
    /// <param name="serviceName">  The name of the service to be checked.  </param>
    /// <param name="username">  A <see cref="string"/> that contains the new username.  </param>
    /// <param name="password">  A <see cref="string"/> that contains the new password.  </param>
    /// <param name="error">  out contains: if method returns false, reason of problem  </param>
    /// <returns> true if success </returns>
    bool ChangeServiceAccount(string serviceName, string username, string password, out string error);

    /// <summary>
    /// indicates if own process runs in elevated mode 
    /// </summary>
    bool IsElevated { get; }

    //-------------------------------------------------------------
    // User access
    //-------------------------------------------------------------

    /// <summary>
    /// get current user account info, name of user logged into windows
    /// </summary>
    /// <returns> The Windows user account id. </returns>
    string GetWindowsUserId();
    //-------------------------------------------------------------
    // run elevated
    //-------------------------------------------------------------

    /// <summary>
    /// try to run process elevated in separate thread
    /// closes current process if successful
    /// </summary>
    /// <param name="error">  The error text.  </param>
    /// <returns> true if runs elevated, false otherwise </returns>
    bool RunElevated(out string error);
}
