/*
 * Declares creating a ClaimsPrincipal from a user's connection state, asynchronously and with an
 * optional cancellation token.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IAuthorizationWindowsRepository
{
  Task<ClaimsPrincipal> CreateAdPrincipal(IUserDbConnection userDbConnection,
    CancellationToken ct = default);
}
