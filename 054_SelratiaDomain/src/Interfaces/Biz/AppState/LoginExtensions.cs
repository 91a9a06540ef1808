/*
 * Helpers that resolve login-related services through the service locator's object factory.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public static class LoginExtensions
{
	public static IUserDbConnection GetCurrentUserDbConnection(IUserState currentUserState)
	{
		// Resolves a connection from the factory on every call.
		return ObjectFactory.Create<IUserDbConnection>();
	}

	public static bool IsLoggedIn(IUserState currentUserState)
	{
		// True only while the login state controller reports the LoggedIn state.
		return ObjectFactory.Create<ILoginStateController>().IsInState(AppStates.LoggedIn);
	}
}
