/*
 * Placeholder login service: both initialization methods throw NotImplementedException, whatever
 * value initializeUip has.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Login;

internal class DummyLegacyLoginService : ILegacyLoginService
{
    public void InitializeBeforeLogin() => throw new NotImplementedException();
    public void InitializeAfterLogin(bool initializeUip) => throw new NotImplementedException();
}
