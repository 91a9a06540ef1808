/*
 * Login state transitions, each async step paired with a Can check for callers to test first. It
 * also offers state queries, plus loading and saving user settings for a given IUserState, which
 * report success as a bool.
 */
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface ILoginStateController
{
    bool IsInState(Selratia.Domain.Constants.AppStates state);

    Task ToLogoutStateAsync(System.Threading.CancellationToken ct);
    bool CanToLogoutState();

    Task LoginToOnlineDbAsync(System.Threading.CancellationToken ct);
    bool CanLoginToOnlineDb();

    Task ToLicenseErrorStateAsync(System.Threading.CancellationToken ct);
    bool CanToLicenseErrorState();

    bool IsLoggedOut();

    Task<bool> SaveUserSettingsAsync(IUserState myUserState, System.Threading.CancellationToken ct);
    Task<bool> LoadUserSettingsAsync(IUserState myUserState, System.Threading.CancellationToken ct);
}
