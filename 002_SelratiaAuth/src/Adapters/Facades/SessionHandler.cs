/*
 * Keeps sessions in the repository and decides whether a stored session is still usable. A lookup
 * deletes and hides a session that has outlived SessionLifeTime since its creation date, or whose
 * principal lacks the connect permission. Refreshing rebuilds the session with a new creation date
 * through the factory and writes it back, which restarts the lifetime. FindSessionAndRefreshAsync
 * chains the two, so every successful lookup slides expiry forward.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Selratia.Auth.Entities.Session;
using Selratia.Auth.Infrastructure.Extensions;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.Adapters.Facades {
    public class SessionHandler : ISessionHandler {
        private readonly ILogger<SessionHandler> logger;
        private readonly ISessionRepository sessionRepository;
        private readonly IDateTimeFactory dateTimeFactory;
        private readonly ColibriSessionSettings selratiaSessionSettings;
        private readonly ISessionFactory sessionFactory;

        public SessionHandler(ILogger<SessionHandler> logger, ISessionRepository sessionRepository,
            IDateTimeFactory dateTimeFactory, ColibriSessionSettings selratiaSessionSettings,
            ISessionFactory sessionFactory) {
            this.sessionRepository = sessionRepository;
            this.dateTimeFactory = dateTimeFactory;
            this.selratiaSessionSettings = selratiaSessionSettings;
            this.sessionFactory = sessionFactory;
            this.logger = logger;
        }

        public Task AddSessionAsync(ISelratiaSession selratiaSession) {
            return sessionRepository.AddOrUpdateAsync(selratiaSession);
        }

        /// <summary>
        /// Returns null both when nothing is stored and when the stored session is rejected; a
        /// rejected session is deleted first, so later lookups find nothing.
        /// </summary>
        public async Task<ISelratiaSession?> GetSessionAsync(String sessionId) {
            var foundSession = await sessionRepository.GetAsync(sessionId);

            if (foundSession == null) {
                logger.LogDebug("No session found for ID '{id}'.", sessionId);
            }
            else {
                if (GetIsExpired(foundSession)) {
                    logger.LogDebug("Session '{id}' is expired.", sessionId);
                    await sessionRepository.DeleteAsync(sessionId);

                    return null;
                }

                if (!GetIsValid(foundSession)) {
                    logger.LogDebug("Session '{id}' is not valid.", sessionId);
                    await sessionRepository.DeleteAsync(sessionId);

                    return null;
                }

                logger.LogDebug("Found session '{id}'.", sessionId);
            }

            return foundSession;
        }

        private bool GetIsValid(ISelratiaSession selratiaSession) {
            // IsConnectAllowed is read from a ClaimsPrincipal, so a principal of any other type
            // makes the session invalid.
            if (!(selratiaSession.Principal is ClaimsPrincipal claimsPrincipal)) {
                logger.LogDebug("Principal of session '{id}' is not a claims principal.", selratiaSession.Id);
                return false;
            }

            var isConnectAllowed = claimsPrincipal
                .IsConnectAllowed();

            if (!isConnectAllowed) {
                logger.LogDebug("Session '{id}' does not have the connect permission.", selratiaSession.Id);
            }

            return isConnectAllowed;
        }

        /// <summary>
        /// Expiry is strict: with a 30-minute lifetime, a session created at 10:00 is still live at
        /// exactly 10:30 and expired just after.
        /// </summary>
        private bool GetIsExpired(ISelratiaSession foundSession) {
            DateTime utcNow = dateTimeFactory.UtcNow();

            return foundSession.CreationDate + selratiaSessionSettings.SessionLifeTime < utcNow;
        }

        /// <summary>
        /// Throws for an expired session instead of returning null, so it expects a session that
        /// GetSessionAsync has just accepted. The connect permission is not rechecked here.
        /// </summary>
        public async Task<ISelratiaSession> RefreshSessionAsync(ISelratiaSession selratiaSession) {
            if (GetIsExpired(selratiaSession)) {
                logger.LogError("Session '{id}' is expired - cannot refresh.", selratiaSession.Id);

                throw new Exception($"Session '{selratiaSession.Id}' is expired - cannot refresh.");
            }

            var refreshedSession = sessionFactory.CreateUpdated(selratiaSession);

            await sessionRepository.AddOrUpdateAsync(refreshedSession);

            return refreshedSession;
        }

        public Task DeleteSessionAsync(String sessionId) {
            return sessionRepository.DeleteAsync(sessionId);
        }

        /// <summary>
        /// Both steps read the clock separately; the refreshed copy, not the stored original, is
        /// what gets returned.
        /// </summary>
        public async Task<ISelratiaSession?> FindSessionAndRefreshAsync(string sessionId) {
            var selratiaSession = await GetSessionAsync(sessionId);
            if (selratiaSession == null) {
                return null;
            }

            return await RefreshSessionAsync(selratiaSession);
        }
    }
}
