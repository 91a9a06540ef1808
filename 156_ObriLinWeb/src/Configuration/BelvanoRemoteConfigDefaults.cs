/*
 * Default values for redirection, session and connection timing, and the debug controller switch;
 * the timing constants are in seconds.
 */
namespace ObriLin.Web.Configuration
{
    internal static class BelvanoRemoteConfigDefaults
    {
        /// <summary>
        /// Should redirection happen, if the client does not obey the default client folder configured by asp-static files
        /// </summary>
        public const bool RedirectToContentDeliveryUrl = false;

       
        public const int ServerSessionTimeoutSeconds = 30;
        
        public const int PendingReconnectSessionTimeoutSeconds = 60;
        
        public const int ConnectionKeepAliveIntervalSeconds = 60;

        /// <summary>
        /// 5 * 60 is 300 seconds, which is five keep-alive intervals of 60 seconds.
        /// </summary>
        public const int ConnectionKeepAliveTimeoutSeconds = 5 * 60;

        public const bool EnableDebugController = false;
    }
}
