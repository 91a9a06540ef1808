using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState.Login
{
    /// <summary>
    /// Login state, starting logged out: the first login fires LogOut, which only a logged-out
    /// state permits.
    /// </summary>
    public class LoginState : ILoginState
    {
        public LoginState()
        {
            this.CurrentState = AppStates.LoggedOut;
        }

        public AppStates CurrentState { get; set; }
    }
}
