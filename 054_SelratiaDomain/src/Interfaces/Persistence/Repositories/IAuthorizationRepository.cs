/*
 * Declares authorising a user from their connection state and returning the resulting
 * ClaimsPrincipal. Unlike the sibling principal builders, the cancellation token here is required.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IAuthorizationRepository 
{
  Task<ClaimsPrincipal> AuthorizeAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken);
}
