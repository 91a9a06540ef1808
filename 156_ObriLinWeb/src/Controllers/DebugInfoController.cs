/*
 * Exposes session-cache counters over GET ramphastos/Debug/{debugInfo} for diagnostics. The route
 * value is compared against a fixed set of names. Each match reads one counter from the shared
 * SessionCache singleton and returns it as plain text with status 200. The EnableDebugController
 * switch gates every request, and a disabled switch or an unknown name produces a 400 response
 * with a short message.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/Debug/")]
    public class DebugInfoController : Microsoft.AspNetCore.Mvc.ControllerBase
    {

        /// <summary>
        /// These are the route values Get recognises. Comparison is exact and case-sensitive, so
        /// numsession does not match NumSession.
        /// </summary>
        private const string DebugInfoHelp = "help";
        private const string DebugInfoNumSessions = "NumSession";
        private const string DebugInfoNumSessionsInMemory = "NumSessionInMemory";
        private const string DebugInfoNumNumSessionInAccessCache = "NumSessionInAccessCache";
        private const string DebugInfoNumNumConnections = "NumConnections";
        /// <summary>
        /// Return debug numbers about sessions
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpGet("{debugInfo}")]
        public Microsoft.AspNetCore.Mvc.IActionResult Get(string debugInfo)
        {
            // This check runs first, so while the switch is off even help returns 400 and no
            // counter is read.
            if (!RamphastosWebConfig.EnableDebugController)
            {
                // Each response is built as an HttpResponseMessage and wrapped in
                // HttpResponseMessageResult to become the action result.
                var badResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
                badResponse.Content = new System.Net.Http.StringContent("Debug controller is disabled!");
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(badResponse);
            }

            // For help, a tab-separated list of counter names is returned instead of a number.
            if (debugInfo == DebugInfoHelp)
            {
                var infoResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK);
                infoResponse.Content = new System.Net.Http.StringContent("Please use any of these endpoints: " +
                    "\t" + DebugInfoNumSessions +
                    "\t" + DebugInfoNumSessionsInMemory +
                    "\t" + DebugInfoNumNumSessionInAccessCache
                );
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(infoResponse);
            }

            if (debugInfo == DebugInfoNumSessions)
            {
                var infoResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK);
                // Each counter branch converts the number with ToString, so the body holds only
                // the digits, such as 42.
                infoResponse.Content = new System.Net.Http.StringContent(ObriLin.Web.Session.SessionCache.Instance.NumSessions().ToString());
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(infoResponse);
            }

            if (debugInfo == DebugInfoNumSessionsInMemory)
            {
                var infoResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK);
                infoResponse.Content = new System.Net.Http.StringContent(ObriLin.Web.Session.SessionCache.Instance.NumSessionInMemoryCachingLayer().ToString());
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(infoResponse);
            }

            if (debugInfo == DebugInfoNumNumSessionInAccessCache)
            {
                var infoResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK);
                infoResponse.Content = new System.Net.Http.StringContent(ObriLin.Web.Session.SessionCache.Instance.NumSessionInAccessCache().ToString());
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(infoResponse);
            }

            if (debugInfo == DebugInfoNumNumConnections)
            {
                var infoResponse = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK);
                infoResponse.Content = new System.Net.Http.StringContent(ObriLin.Web.Session.SessionCache.Instance.NumConnections().ToString());
                return new ObriLin.Web.ContentResults.HttpResponseMessageResult(infoResponse);
            }

            // This is reached when debugInfo matched none of the names above.
            var badResponse2 = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
            badResponse2.Content = new System.Net.Http.StringContent("Unknown information requested.");
            return new ObriLin.Web.ContentResults.HttpResponseMessageResult(badResponse2);
        }
    }
}
