/*
 * Supplies an IAuthorizationRepository through its single Create method.
 */
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.Interfaces.Root;

public interface ILoginControllerFactory
{
    IAuthorizationRepository Create();
}
