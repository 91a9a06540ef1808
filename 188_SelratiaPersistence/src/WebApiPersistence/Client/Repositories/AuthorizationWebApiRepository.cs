/*
 * Authorizes a user against the web API by logging in through an HTTP client, rebuilding the user
 * state's principal from its stored JWT, and returning the claims principal the provider then
 * exposes. The token is read only after login completes, and the provider is read only after the
 * user state has been updated from that token. A missing principal is logged and turned into an
 * exception, so callers never receive null.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class AuthorizationWebApiRepository : IAuthorizationRepository, IWebApiProxyRepository
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IColibriHttpClient colibriHttpClient;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly IUserState userState;

        public AuthorizationWebApiRepository(IColibriLoggerSingleton log, IObjectFactory objectFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, IUserState userState)
        {
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.userState = userState;
            // The HTTP client is created from the object factory once, at construction, and is
            // reused for every authorization call on this instance.
            colibriHttpClient = objectFactory.Create<IColibriHttpClient>();
            this.log = log;
        }

        public async Task<ClaimsPrincipal> AuthorizeAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
        {
            await colibriHttpClient.LoginAsync(cancellationToken).ConfigureAwait(false);

            // A null token is replaced by an empty string before it is handed to the user state.
            var token = userState.WebApiDbAccessJwt ?? "";

            userState.UpdatePrincipalFromToken(token);
            var result = colibriClaimsPrincipalProvider.ClaimsPrincipal;

            if (result is null)
            {
                log.Error("No claims principal in auth repository.");
                throw new Exception("No claims principal.");
            }

            return result;
        }
    }
}
