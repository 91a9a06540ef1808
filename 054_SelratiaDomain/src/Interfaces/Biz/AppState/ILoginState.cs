/*
 * Holds the current AppStates value as a plain settable property, with no transition checks of its
 * own.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface ILoginState
{
    AppStates CurrentState { get; set; }
}
