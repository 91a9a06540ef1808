/*
 * Creates, looks up and ends sessions for the current caller by combining the principal and
 * platform ID providers with the session factory and handler. Creating a session needs both a
 * principal and a platform ID, and the new session is stored before it is returned. Lookups go
 * through the handler's find-and-refresh path, so a successful lookup also restarts the session's
 * lifetime, while expired or invalid sessions are removed and yield null.
 */
using System;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Entities.Session;
using Selratia.Auth.Entities.Shared.Exceptions;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.Adapters.Facades
{
    public class SessionFacade : ISessionFacade
    {
        private readonly IColibriPlatformProvider platformProvider;
        private readonly IColibriPrincipalProvider selratiaPrincipalProvider;
        private readonly ILogger<SessionFacade> logger;
        private readonly ISessionFactory sessionFactory;
        private readonly ISessionHandler sessionHandler;

        public SessionFacade(ILogger<SessionFacade> logger, ISessionFactory sessionFactory,
            ISessionHandler sessionHandler, IColibriPrincipalProvider selratiaPrincipalProvider,
            IColibriPlatformProvider platformProvider)
        {
            this.logger = logger;
            this.sessionFactory = sessionFactory;
            this.sessionHandler = sessionHandler;
            this.selratiaPrincipalProvider = selratiaPrincipalProvider;
            this.platformProvider = platformProvider;
        }

        public async Task<ISelratiaSession> CreateAndAddSessionAsync(CancellationToken ct = default)
        {
            IPrincipal? principalOrNull = selratiaPrincipalProvider.GetClaimsPrincipal();

            if (principalOrNull == null)
            {
                logger.LogError("No principal found on provider.");

                throw new NoPrincipalException();
            }

            var platformIdOrNull = platformProvider.GetPlatformId();

            // A missing platform ID raises the same NoPrincipalException as a missing principal,
            // so callers cannot tell the two cases apart by exception type.
            if (platformIdOrNull == null)
            {
                logger.LogError("No platform ID found on session.");

                throw new NoPrincipalException();
            }

            logger.LogDebug("Platform ID '{0}' from session.", platformIdOrNull);

            var selratiaSession = sessionFactory.Create(principalOrNull, platformIdOrNull);

            await sessionHandler.AddSessionAsync(selratiaSession);

            return selratiaSession;
        }

        public Task StopSessionAsync(string sessionId)
        {
            return sessionHandler.DeleteSessionAsync(sessionId);
        }

        public Task<ISelratiaSession?> FindSessionAsync(String sessionId)
        {
            logger.LogDebug("FindSessionAsync '{id}'", sessionId);
            // Does not return a stored session unchanged: on success the handler rewrites it with
            // a new creation date.
            return sessionHandler.FindSessionAndRefreshAsync(sessionId);
        }
    }
}
