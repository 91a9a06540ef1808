/*
 * Runs as ASP.NET Core middleware that, for each request, makes sure the application is started
 * and the DORRORO user is logged in before the rest of the pipeline runs. InvokeAsync calls
 * TryLoginAsync, which resolves its services through the static service locator, skips login for
 * the hello-world path, starts the application, checks permissions when already logged in and
 * otherwise logs in. Any exception on that path becomes a false result with a reason built by
 * GetReason, and HandleLoginError writes that reason as a 503 body. Only a successful result lets
 * the request reach the next component.
 */
namespace Selratia.DORRORO.Selratia.Services.WebApi
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using global::Selratia.DORRORO.Colibri.Domain.Interfaces;
    using global::Selratia.Domain.Abstractions.Factory;
    using global::Selratia.Domain.Constants;
    using global::Selratia.Domain.Exceptions;
    using global::Selratia.Domain.Interfaces.Biz.AppState;
    using global::Selratia.Domain.Interfaces.Persistence;
    using global::Selratia.Framework;
    using global::Selratia.Framework.DependencyInjection;
    using global::Selratia.Framework.Interfaces;
    using global::Selratia.Framework.StringUtils;
    using global::Selratia.Localization.Abstractions;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Middleware that logs in the DORRORO user when needed. When login fails it answers 503 with a
    /// plain-text reason and does not call the next component.
    /// </summary>
    public class RequireB01UserLoggedInHandler
    {
        /// <summary>
        /// The next component in the pipeline, invoked only after a successful login check.
        /// </summary>
        private readonly RequestDelegate next;

        public RequireB01UserLoggedInHandler(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            // Services come from the static service locator on each call rather than from
            // constructor injection, so they are resolved per request.
            var updServices = global::Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory;
            IColibriLogger logger = updServices.CreateLogger(GetType());

            logger.InfoFormat("Attempt to access DORRORO from '{0}'", context.Request.Path);
            var requestPath = (string)context.Request.Path;
            // Startup runs inside TryLoginAsync, which turns a startup failure into a 503.
            // CancellationToken.None means an aborted request does not stop it.
            var (isLoginSuccessful, redirectReason) = await TryLoginAsync(requestPath, CancellationToken.None)
                .ConfigureAwait(false);
            if (isLoginSuccessful)
            {
                await next.Invoke(context);
            }
            else
            {
                HandleLoginError(context, redirectReason);
            }
        }

        /// <summary>
        /// Returns (true, "") when the request may continue and (false, reason) otherwise; every
        /// exception thrown inside the try block is caught and turned into a reason instead of
        /// propagating.
        /// </summary>
        public static async Task<Tuple<bool, string>> TryLoginAsync(string requestPath, CancellationToken cancellationToken)
        {
            IObjectFactory objectFactory = ServiceLocator.ObjectFactory;
            IColibriLogger log = objectFactory.CreateLogger(typeof(RequireB01UserLoggedInHandler));
            ILoginStateController loginStateController = objectFactory.Create<ILoginStateController>();
            IEvmeriaControlUserLoginService evmeriaControlUserService = objectFactory.Create<IEvmeriaControlUserLoginService>();
            IApplication application = objectFactory.Create<IApplication>();

            try
            {
                // The comparison is exact and case-sensitive, so a trailing slash or different
                // casing still goes through startup and login.
                if (requestPath == "/bobstcontrolhelloworld")
                {
                    log.Debug("helloworld request - no login required.");
                    return new Tuple<bool, string>(true,"");
                }

                await application.StartUpAsync(cancellationToken);
                if (loginStateController.IsInState(AppStates.LoggedIn))
                {
                    log.Debug("already logged in");
                    // An exception thrown here also lands in the catch block and produces a 503,
                    // even though the user is already logged in.
                    evmeriaControlUserService.CheckPermissions();
                    return new Tuple<bool, string>(true, "");
                }

                log.Debug("try to login");
                // On success, control falls through to the final true result after the try block.
                await evmeriaControlUserService.EvmeriaControlLoginAsync(cancellationToken).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                log.Error("login failed", e);
                // The connection object is created only on failure, to describe the connection in
                // the log and the reason.
                IUserDbConnection userDbConnection = objectFactory.Create<IUserDbConnection>();
                string reason = GetReason(userDbConnection, e);
                return new Tuple<bool, string>(false, reason);
            }

            return new Tuple<bool, string>(true, "");
        }

        private static void HandleLoginError(HttpContext context, string reasonPhrase)
        {
            var updServices = global::Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory;
            IColibriLogger logger = updServices.CreateLogger(typeof(RequireB01UserLoggedInHandler));
            logger.Info("return 503 error service unavailable");
            // Control characters in the reason are replaced with '_' before it is logged and
            // written to the response.
            var reason = reasonPhrase.ReplaceControlCharacters("_");
            logger.Info(reason);

            var bodyBytes = System.Text.UTF8Encoding.UTF8.GetBytes(reason);
            context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
            // The body is written synchronously, no content type is set here, and the next
            // component is not called.
            context.Response.Body.Write(bodyBytes);
        }

        private static string GetReason(IUserDbConnection userDbConnection, Exception e)
        {
            var updServices = global::Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory;
            IColibriLogger logger = updServices.CreateLogger(typeof(RequireB01UserLoggedInHandler));
            logger.Error("HandleLoginException processing ex:", e);

            // '<?>' stays as the reason whenever reading the connection details or the exception's
            // reason throws.
            var reason = "<?>";
            try
            {
                var server = userDbConnection.ReadonlyColibriDbConnection.Server;
                var database = userDbConnection.ReadonlyColibriDbConnection.Catalog;
                var user = userDbConnection.ColibriUserId;
                // Only a UserFriendlyException supplies a specific reason; any other exception,
                // for example a plain timeout, is reported with the generic localized ERROR text.
                var reasonOrGeneralError = (e as UserFriendlyException)?.Reason ?? LiteralsResx.ERROR;
                logger.Info(
                    $"Connection to Selratia database not possible. User='{user}', server='{server}', database='{database}', reason='{reasonOrGeneralError}'.");
                // User, server and database go to the log only; the text returned to the client
                // contains just the reason.
                reason =
                    $"Connection to Selratia database not possible. reason='{reasonOrGeneralError}'.";
            }
            catch (Exception e2)
            {
                logger.Error("Could not get reason for login error.", e2);
            }

            return reason;
        }
    }
}
