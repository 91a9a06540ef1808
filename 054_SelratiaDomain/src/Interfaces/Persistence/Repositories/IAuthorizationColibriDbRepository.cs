/*
 * Declares building a ClaimsPrincipal from a user's database connection state, asynchronously and
 * with an optional cancellation token.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IAuthorizationColibriDbRepository
{
  Task<ClaimsPrincipal> CreateDbPrincipalAsync(IUserDbConnection userDbConnection,
    CancellationToken ct = default);
}
