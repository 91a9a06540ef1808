/*
 * Picks the authorization route for a user database connection. The flag on its read-only Colibri
 * connection decides between a Windows-identity principal and a Colibri database principal. The
 * task from the chosen repository is returned directly, without being awaited.
 */
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	public class AuthorizationEf6Repository : IAuthorizationRepository, IEf6Repository
    {
        #region Private

        private readonly IAuthorizationWindowsRepository authorizationWindowsRepository;
        private readonly IAuthorizationColibriDbRepository authorizationColibriDbRepository;

        #endregion

        public AuthorizationEf6Repository(IAuthorizationWindowsRepository authorizationWindowsRepository,
                                          IAuthorizationColibriDbRepository authorizationColibriDbRepository)
        {
            this.authorizationWindowsRepository = authorizationWindowsRepository;
            this.authorizationColibriDbRepository = authorizationColibriDbRepository;
        }

        public Task<ClaimsPrincipal> AuthorizeAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
        {
	        // The flag is read on every call. When it is false, the Colibri database route runs,
	        // with its own switch between the password and the no-password-check handling.
	        if (!userDbConnection.ReadonlyColibriDbConnection.UseWindowsIdentityForColibriLogin)
                return this.authorizationColibriDbRepository.CreateDbPrincipalAsync(userDbConnection, cancellationToken);

            return this.authorizationWindowsRepository.CreateAdPrincipal(userDbConnection, cancellationToken);
        }
    }
}
