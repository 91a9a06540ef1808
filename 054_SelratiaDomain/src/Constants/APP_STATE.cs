
/*
 * Login triggers and application states, numbered implicitly from 0. default(AppStates) is
 * therefore LoggedOut, while None is 10.
 */
namespace Selratia.Domain.Constants
{
    public enum AppStateTriggers
    {
        LogOut,
        LicenseError,
        LoginError,
        CmdLineLogin,
        OfflineLogin,
        OnlineLogin
    }

    public enum AppStates
    {
        LoggedOut,
        LicenseError,
        DbVersionMismatchError,
        LoginError,
        LoggedIn,
        LoggedInCommandLineExecution,
        LoggedInOnlineDb,
        LoggedInAsDba,
        OnlineLoginState,
        OfflineLoggedInState,
        None,
        OnlineNotLoggedIn,
    }
}
