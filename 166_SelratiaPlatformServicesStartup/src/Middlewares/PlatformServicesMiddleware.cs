/*
 * Fills per-request authentication state before the rest of the pipeline runs. It records the
 * session ID from the headers, looks the session up, and takes the principal from the principal
 * provider; a principal that may connect and has a name goes to the claims principal provider and
 * user state, then user settings load. Status initialization follows only when the session has a
 * platform ID. Every early return and any exception still reach the next middleware through the
 * finally block.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Selratia.PlatformServices.Startup.Middlewares
{
    /// <summary>
    /// Represents middleware used for retrieving platform.
    /// </summary>
    public class PlatformServicesMiddleware(RequestDelegate next,ILogger<PlatformServicesMiddleware> logger)
    {
        /// <summary>
        /// A null delegate fails at construction, not on the first request.
        /// </summary>
        readonly RequestDelegate next=next??throw new ArgumentNullException(nameof(next));

        /// <summary>
        /// Extracts platform.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="platformProvider"></param>
        /// <param name="colibriSessionIdProvider"></param>
        /// <param name="service"></param>
        /// <param name="colibriPrincipalProvider"></param>
        /// <param name="claimsPrincipalProvider"></param>
        /// <param name="userState"></param>
        /// <param name="loginStateController"></param>
        /// <param name="colibriStatusPoco"></param>
        /// <returns></returns>
        public async Task InvokeAsync(HttpContext context
            ,IColibriPlatformProvider platformProvider
            ,IColibriSessionIdProvider colibriSessionIdProvider
            ,ISessionFacade service
            ,IColibriPrincipalProvider colibriPrincipalProvider
            ,IColibriClaimsPrincipalProvider claimsPrincipalProvider
            ,IUserState userState
            ,ILoginStateController loginStateController
            ,IColibriStatusPoco colibriStatusPoco)
        {
            var cancellationToken=context.RequestAborted;
            try
            {
                logger.LogTrace("Request: {method} {uri}",context.Request.Method,context.Request.Path);
                // Preflight OPTIONS requests skip all setup but are still forwarded by the finally
                // block.
                if(context.Request.Method==HttpMethods.Options)
                {
                    logger.LogTrace("No need to set auth data.");
                    return;
                }

                // A missing platform ID becomes an empty string; here it is only logged.
                string platform=platformProvider.GetPlatformId()??"";
                logger.LogTrace("Platform: {platform}.",platform);
                var sessionId=context.Request.Headers.GetSelratiaSessionId();
                // The provider only receives a non-blank session ID, but the lookup below still
                // runs with the raw value.
                if(string.IsNullOrWhiteSpace(sessionId))
                {
                    logger.LogTrace("No session ID.");
                }
                else
                    colibriSessionIdProvider.SessionId=sessionId;

                logger.LogTrace("Session Id {sessionId}",sessionId);
                var session=await service.FindSessionAsync(sessionId);

                // A missing session is only logged; the principal is still handled, and the later
                // platform check treats a null session as having no platform.
                if(session==null)
                    logger.LogDebug("Could not find session for ID '{id}'.",sessionId);

                ClaimsPrincipal? principal=colibriPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal;
                if(principal is not ClaimsPrincipal)
                {
                    logger.LogDebug($"Principal is not a claims principal.");
                    return;
                }
                // A disallowed principal or one with a null or blank identity name stops setup
                // before any state is set.
                if(!principal.IsConnectAllowed() || string.IsNullOrWhiteSpace(principal.Identity?.Name))
                {
                    logger.LogDebug($"principal is not valid");
                    return;
                }

                logger.LogTrace("principal is ClaimsPrincipal");
                logger.LogTrace("# identities {0}",principal.Identities.Count());

                // The user state gets the principal before LoadUserSettingsAsync, which is passed
                // that same user state.
                claimsPrincipalProvider.ClaimsPrincipal=principal;
                userState.SetPrincipal(principal);

                logger.LogTrace("Principal set.");
                await loginStateController.LoadUserSettingsAsync(userState,cancellationToken);
                logger.LogTrace("settings loaded.");

                if(string.IsNullOrWhiteSpace(session?.PlatformId))
                {
                    logger.LogTrace("No platform on session");
                    return;
                }

                logger.LogTrace("Init status.");

                await colibriStatusPoco.AssureInitializationAsync(cancellationToken);
                logger.LogDebug("Init status done.");
            }
            catch(Exception e)
            {
                // Errors are logged and swallowed so the request continues down the pipeline.
                logger.LogError(e,"Error in scope.");
            }
            finally
            {
                await next(context);
            }
        }
    }
}
