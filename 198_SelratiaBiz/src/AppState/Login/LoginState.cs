using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState.Login
{
    /// <summary>
    /// Login state, starting at None.
    /// </summary>
    public class LoginState : ILoginState
    {
        public LoginState()
        {
            this.CurrentState = AppStates.None;
        }

        public AppStates CurrentState { get; set; }
    }
}
