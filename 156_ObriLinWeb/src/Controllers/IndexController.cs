/*
 * Renders the application's index page for the root, index.htm, index.html and every otherwise
 * unmatched path. Index logs proxy headers at debug level and returns the maintenance page while
 * the throttling operator is in state G. Otherwise it extracts an access token from the
 * Authorization header or the a query parameter and blanks the token if it fails validation. It
 * then builds the page from the default window model module's header and body-footer content, plus
 * meta tags for the token, a new window id and an optional transport.
 */
namespace ObriLin.Web.Controllers
{
    /// <summary>
    /// Ramphastos root controller
    /// </summary>
    /// <remarks>
    /// Serves as index and "access-token"-controller
    /// </remarks>
    [Microsoft.AspNetCore.Mvc.Route("/")]
    public class IndexController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        private static readonly ObriLin.Core.Logging.IRamphastosLogger Logger = ObriLin.Core.Logging.RamphastosLogging.GetLogger<ObriLin.Web.Controllers.IndexController>();

        private static readonly ObriLin.Core.IRamphastosIndexFileExtender IndexFileExtender = new RamphastosRemoteIndexFileExtender();

        [Microsoft.AspNetCore.Mvc.HttpGet("")]
        [Microsoft.AspNetCore.Mvc.HttpGet("index.htm")]
        [Microsoft.AspNetCore.Mvc.HttpGet("index.html")]
        public Microsoft.AspNetCore.Mvc.IActionResult Index()
        {
            string? forwardedFor = (string?)HttpContext.Request.Headers["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(forwardedFor))
            {
                string? forwardedHost = (string?)HttpContext.Request.Headers["HTTP_X_FORWARDED_HOST"];
                string? forwardedProto = (string?)HttpContext.Request.Headers["HTTP_X_FORWARDED_PROTO"];
                string? forwardedPort = (string?)HttpContext.Request.Headers["HTTP_X_FORWARDED_PORT"];
                // Proxy headers are only read and logged; they do not change the generated page.
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug($"The client is using a proxy with the following properties: host = {forwardedHost}; proto = {forwardedProto}; port = {forwardedPort}; for = {forwardedFor}");
                }
            }

            ObriLin.Web.Throttling.Operator.EnsureInitialStateSet();

            if (ObriLin.Web.Throttling.Operator.CurrentStateStatic == ObriLin.Web.Throttling.OperationState.G)
            {
                var fileBytes = ObriLin.Core.RamphastosResourceGetter.GetResource("ObriLin.Web", "ObriLin.Web.Maintenance.index.html", null);
                ObriLin.Core.RamphastosRequestHandler.SetMediaType("html", out var mimeType);
                return File(fileBytes, mimeType);
            }

            string? accessToken = null;

            // Exactly one Authorization value is used, and its last space-separated word is taken,
            // so Bearer abc123 yields abc123. Zero or several values fall back to the a query
            // parameter.
            HttpContext.Request.Headers.TryGetValue("Authorization", out var headerValues);
            if (headerValues.Count == 1)
            {
                accessToken = headerValues[0]?.Split(' ').LastOrDefault();
            }

            if (string.IsNullOrEmpty(accessToken))
            {
                HttpContext.Request.Query.TryGetValue("a", out var accessTokenQuery);
                if (!string.IsNullOrEmpty(accessTokenQuery))
                {
                    accessToken = accessTokenQuery;
                }
            }

            // An absent token counts as valid. A token the handler rejects is dropped, and the
            // page is still rendered with an empty token.
            if (!IsValidAccessTokenFormat(accessToken))
            {
                accessToken = null;
            }

            var windowModelModule = ApplicationDefinition.AppModelFactory.GetDefaultWindowModelModule();
            var contentDeliveryUrlOrEmpty = RamphastosWebConfig.GetContentDeliveryUrlAsEmptyStringInsteadOfNull();
            var baseHeaderContent = windowModelModule.CreateHeaderContent(contentDeliveryUrlOrEmpty);

            System.Text.StringBuilder builder = new System.Text.StringBuilder(baseHeaderContent);

            baseHeaderContent = builder.ToString();
            builder.Clear();

            // The token is HTML-encoded into the attribute, and a null token yields an empty
            // content value.
            builder.AppendLine("<meta name=\"ram-access-token\" content=\"" + System.Net.WebUtility.HtmlEncode(accessToken) + "\">");
            // A new GUID on every page load gives each rendered page its own window id.
            builder.AppendLine("<meta name=\"ram-window-id\" content=\"" + System.Guid.NewGuid().ToString() + "\">");
            // The transport meta tag is written only for a specific protocol, using the enum's
            // integer value.
            if (RamphastosWebConfig.Transport != ObriLin.Web.Configuration.TransportProtocol.Any)
                builder.AppendLine("<meta name=\"ram-transport\" content=\"" + ((int)RamphastosWebConfig.Transport).ToString() + "\">");

            var headerContent = builder.ToString();

            var resultIndexHtml = ObriLin.Core.RamphastosRequestHandler.GetIndexContentWithHeaderContent(baseHeaderContent, windowModelModule.CreateBodyFooterContent(contentDeliveryUrlOrEmpty), contentDeliveryUrlOrEmpty, Request.PathBase, headerContent, IndexFileExtender);

            return new ObriLin.Web.ContentResults.HtmlResult(resultIndexHtml);
        }

        /// <summary>
        /// Catching "everything else"-Controller
        /// </summary>
        [Microsoft.AspNetCore.Mvc.ApiExplorerSettings(IgnoreApi = true)]
        [Microsoft.AspNetCore.Mvc.Route("/{**catchAll}")]
        public Microsoft.AspNetCore.Mvc.IActionResult CatchAll(string catchAll)
        {
            // This catch-all route has no HTTP method constraint, so any path not matched by a
            // more specific route renders the index page.
            return Index();
        }

        /// <summary>
        /// Returns true for null or empty input and when ValidateToken yields a principal. A null
        /// principal or any exception, which is logged at debug, gives false.
        /// </summary>
        public static bool IsValidAccessTokenFormat(string? accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
                return true;

            try
            {
                var principal = RamphastosWebConfig.TokenHandler.ValidateToken(accessToken);
                if (principal != null)
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Debug("Not a valid token format.", ex);
            }

            return false;
        }
    }
}
