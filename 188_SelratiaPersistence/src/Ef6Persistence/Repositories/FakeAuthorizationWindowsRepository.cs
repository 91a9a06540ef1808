using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Registered in place of a directory-backed lookup; every call fails, so no directory
    /// principal can ever be built here.
    /// </summary>
    public class FakeAuthorizationWindowsRepository : IAuthorizationWindowsRepository
    {
        public Task<ClaimsPrincipal> CreateAdPrincipal(IUserDbConnection userDbConnection, CancellationToken ct = default)
        {
            // Thrown synchronously, not as a faulted task, so callers see it before any await.
            throw new Exception("Windows AD login not supported for Azure web app");
        }
    }
}
