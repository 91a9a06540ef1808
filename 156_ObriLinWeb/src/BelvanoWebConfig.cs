/*
 * Holds process-wide settings for the web layer in static fields, exposed through static
 * properties. The static constructor first assigns defaults through SetDefaults and then overlays
 * the values that the shared external configuration dictionary supplies under the key constants
 * declared here. A key that is missing or fails to parse leaves the default in place. Most
 * properties store their value as given, but two setters normalise input: the pending-reconnect
 * timeout is raised to at least 1, and a non-empty content delivery URL is made to end with a
 * slash.
 */
using Microsoft.Extensions.Configuration;
using ObriLin.Core;
using ObriLin.Web.Authentication;
using ObriLin.Web.Authorization;
using ObriLin.Web.Configuration;
using ObriLin.Web.Throttling;
using System;
using System.Linq;
using ObriLin.Core.Logging;

namespace ObriLin.Web
{
    /// <summary>
    /// Static, so one copy of each setting is shared by all code in the process, and the static
    /// constructor below has run before any member is first used.
    /// </summary>
    public static class RamphastosWebConfig
    {
        /// <summary>
        /// Field initialisers run before the static constructor body, so the logger already exists
        /// when the constructor needs to log a failure from TryLoadExternalSettings.
        /// </summary>
        static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosWebConfig));

        /// <summary>
        /// Key names looked up in RamphastosConfig.ExternalConfiguration by
        /// TryLoadExternalSettings; they are public so other code can refer to the same names.
        /// </summary>
        public const string ExternalConfigurationBelvanoWebInitialOperationState = "BelvanoWebInitialOperationState";
        public const string ExternalConfigurationBelvanoWebContentDeliveryRedirect = "BelvanoWebContentDeliveryRedirect";
        public const string ExternalConfigurationBelvanoWebSessionTimeoutInSeconds = "BelvanoWebSessionTimeoutInSeconds";
        public const string ExternalConfigurationBelvanoWebPendingReconnectTimeoutInSeconds = "BelvanoWebPendingReconnectTimeoutInSeconds";
        public const string ExternalConfigurationBelvanoWebKeepAliveIntervalInSeconds = "BelvanoWebKeepAliveIntervalInSeconds";
        public const string ExternalConfigurationBelvanoWebKeepAliveTimeoutInSeconds = "BelvanoWebKeepAliveTimeoutInSeconds";

        static int serverSessionTimeoutSeconds;
        static int pendingReconnectSessionTimeoutSeconds;
        static bool clientContinuouslyReconnect;
        static int clientContinuouslyReconnectInterval;
        static IBelvanoAuthenticationHandler authenticationHandler;
        static TimeSpan jwtTokenLifetime;
        static BelvanoJwtOptions jwtOptions;
        static string signalRPath;
        static BelvanoTokenHandler tokenHandler;
        static int inMemoryCacheTimeoutSeconds;
        static CultureStrategy cultureStrategy;
        static TimeSpan cacheControlMaxAge;
        static TransportProtocol transport;
        static bool disableUpdateHasFocus;
        static bool checkSessionExistsBeforeUpdateHasFocus;
        static int sessionThreadCheckTimeoutSeconds;
        static TimeSpan singleSessionExecutionSemaphoreLimit;
        static OperationState initialOperationState;
        static bool attemptWriteResourcesForDirectAccess;
        static string contentDeliveryUrl;
        static bool redirectToContentDeliveryUrl;
        static int connectionKeepAliveIntervalSeconds;
        static int connectionKeepAliveTimeoutSeconds;
        static bool enableDebugController;
        static int serverToClientCacheSingleExecuteLimit;
        static int serverToClientCacheSingleExecutionIntervalMilliseconds;
        static int serverToClientCacheDisposalSeconds;

        /// <summary>
        /// Defaults come first so that external values overwrite them; swapping the two calls would
        /// let SetDefaults erase anything that had been loaded.
        /// </summary>
        static RamphastosWebConfig()
        {
            SetDefaults();

            // The exception is logged rather than rethrown because an exception escaping a static
            // constructor leaves the type unusable for the rest of the process. Values assigned
            // before the throw stay in effect, and the keys after it keep their defaults.
            try
            {
                TryLoadExternalSettings();
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while trying to read external configuration", ex);
            }
        }

        static void TryLoadExternalSettings()
        {
            // Enum.TryParse is case-sensitive in this overload and also accepts numeric text, so a
            // number that matches no named member still parses and is stored.
            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebInitialOperationState)
                && Enum.TryParse(RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebInitialOperationState], out OperationState operationState))
            {
                InitialOperationState = operationState;
            }

            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebContentDeliveryRedirect))
            {
                // Assigned through the ContentDeliveryUrl setter, so a configured value such as
                // "static" is stored as "static/".
                ContentDeliveryUrl = RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebContentDeliveryRedirect];
            }

            // A missing key or text that int.TryParse rejects, such as "30s", leaves the default
            // of 30 in place; zero and negative numbers are accepted and stored unchanged.
            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebSessionTimeoutInSeconds)
                && int.TryParse(RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebSessionTimeoutInSeconds], out int sessionTimeoutInSeconds))
            {
                // The session-timeout key is applied to ServerSessionTimeoutSeconds.
                ServerSessionTimeoutSeconds = sessionTimeoutInSeconds;
            }

            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebPendingReconnectTimeoutInSeconds)
                && int.TryParse(RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebPendingReconnectTimeoutInSeconds], out int pendingReconnectTimeoutInSeconds))
            {
                // Goes through the clamping setter, so configured text "0" or "-5" ends up stored
                // as 1.
                PendingReconnectSessionTimeoutSeconds = pendingReconnectTimeoutInSeconds;
            }

            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebKeepAliveIntervalInSeconds)
                && int.TryParse(RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebKeepAliveIntervalInSeconds], out int keepAliveIntervalInSeconds))
            {
                // As with the other numeric keys, text that does not parse keeps the default of
                // 60.
                ConnectionKeepAliveIntervalSeconds = keepAliveIntervalInSeconds;
            }

            if (RamphastosConfig.ExternalConfiguration.ContainsKey(ExternalConfigurationBelvanoWebKeepAliveTimeoutInSeconds)
                && int.TryParse(RamphastosConfig.ExternalConfiguration[ExternalConfigurationBelvanoWebKeepAliveTimeoutInSeconds], out int keepAliveTimeoutInSeconds))
            {
                // Text that does not parse keeps the default of 300.
                ConnectionKeepAliveTimeoutSeconds = keepAliveTimeoutInSeconds;
            }
        }

        public static void Load(IConfiguration configuration)
        {
        }

        /// <summary>
        /// Public, so it can also be called later to reset every value it assigns. It replaces the
        /// authentication handler, JWT options, token handler and OperationSettings with fresh
        /// instances, which drops any changes made to the old objects. It does not read the
        /// external configuration again.
        /// </summary>
        public static void SetDefaults()
        {
            ServerSessionTimeoutSeconds = 30;
            // Assigned through the property, so the lower bound of 1 applies to the default too.
            PendingReconnectSessionTimeoutSeconds = 30;
            ClientContinuouslyReconnectInterval = 60000;
            ConnectionKeepAliveIntervalSeconds = 60;
            ConnectionKeepAliveTimeoutSeconds = 300;
            authenticationHandler = new BelvanoAuthenticationHandlerNone();
            clientContinuouslyReconnect = false;
            // The three-argument TimeSpan constructor takes hours, minutes and seconds, so this is
            // 24 hours.
            jwtTokenLifetime = new TimeSpan(24, 0, 0);
            jwtOptions = new BelvanoDefaultJwtOptions();
            signalRPath = "signalr";
            tokenHandler = new BelvanoTokenHandler();
            inMemoryCacheTimeoutSeconds = 5;
            CultureStrategy = CultureStrategy.TakeFromRequestIfNull;
            // The four-argument constructor takes days first, so this is one day.
            CacheControlMaxAge = new TimeSpan(1, 0, 0, 0);
            Transport = TransportProtocol.Any;
            OperationSettings = new OperationSettings();
            DisableUpdateHasFocus = false;
            SessionThreadCheckTimeoutSeconds = 5;
            InitialOperationState = OperationState.A;
            // Null passes through the setter untouched because the trailing-slash step skips null
            // and empty values.
            ContentDeliveryUrl = null;
            RedirectToContentDeliveryUrl = false;
            EnableDebugController = false;
            // Hours, minutes, seconds: two seconds.
            SingleSessionExecutionSemaphoreLimit = new TimeSpan(0, 0, 2);
            CheckSessionExistsBeforeUpdateHasFocus = true;
            ServerToClientCacheSingleExecuteLimit = 50;
            ServerToClientCacheSingleExecutionIntervalMilliseconds = 500;
            ServerToClientCacheDisposalSeconds = 10;
        }

        /// <summary>
        /// The number of seconds that each session on the server side needs to do something to make it stay alive.
        /// </summary>
        public static int ServerSessionTimeoutSeconds
        {
            get => serverSessionTimeoutSeconds;
            // Stored as given with no lower bound, unlike PendingReconnectSessionTimeoutSeconds.
            set => serverSessionTimeoutSeconds = value;
        }

        public static int PendingReconnectSessionTimeoutSeconds
        {
            get => pendingReconnectSessionTimeoutSeconds;
            // Math.Max makes 1 the smallest stored value: 0 becomes 1, while 45 stays 45.
            set => pendingReconnectSessionTimeoutSeconds = Math.Max(value, 1);
        }

        /// <summary>
        /// Attempt to reconnect clients continuously. This could be useful when debugging.
        /// </summary>
        public static bool ClientContinuouslyReconnect
        {
            get => clientContinuouslyReconnect;
            set => clientContinuouslyReconnect = value;
        }

        /// <summary>
        /// The interval at which to reconnect if continuous reconnection is enabled.
        /// </summary>
        public static int ClientContinuouslyReconnectInterval
        {
            get => clientContinuouslyReconnectInterval;
            set => clientContinuouslyReconnectInterval = value;
        }

        public static IBelvanoAuthenticationHandler AuthenticationHandler
        {
            get => authenticationHandler;
            set => authenticationHandler = value;
        }

        public static TimeSpan JwtTokenLifetime
        {
            get => jwtTokenLifetime;
            set => jwtTokenLifetime = value;
        }

        public static BelvanoJwtOptions JwtOptions
        {
            get => jwtOptions;
            set => jwtOptions = value;
        }

        public static string SignalRPath
        {
            get => signalRPath;
            set => signalRPath = value;
        }

        public static BelvanoTokenHandler TokenHandler
        {
            get => tokenHandler;
            set => tokenHandler = value;
        }

        public static int InMemoryCacheTimeoutSeconds
        {
            get => inMemoryCacheTimeoutSeconds;
            set => inMemoryCacheTimeoutSeconds = value;
        }

        public static CultureStrategy CultureStrategy
        {
            get => cultureStrategy;
            set => cultureStrategy = value;
        }

        public static TimeSpan CacheControlMaxAge
        {
            get => cacheControlMaxAge;
            set => cacheControlMaxAge = value;
        }

        public static TransportProtocol Transport
        {
            get => transport;
            set => transport = value;
        }

        /// <summary>
        /// The private setter means only SetDefaults can replace this instance; other code can
        /// change the object it returns but cannot swap it for another.
        /// </summary>
        public static OperationSettings OperationSettings { get; private set; }

        public static bool DisableUpdateHasFocus
        {
            get => disableUpdateHasFocus;
            set => disableUpdateHasFocus = value;
        }

        public static bool CheckSessionExistsBeforeUpdateHasFocus
        {
            get => checkSessionExistsBeforeUpdateHasFocus;
            set => checkSessionExistsBeforeUpdateHasFocus = value;
        }

        public static int SessionThreadCheckTimeoutSeconds
        {
            get => sessionThreadCheckTimeoutSeconds;
            set => sessionThreadCheckTimeoutSeconds = value;
        }

        public static TimeSpan SingleSessionExecutionSemaphoreLimit
        {
            get => singleSessionExecutionSemaphoreLimit;
            set => singleSessionExecutionSemaphoreLimit = value;
        }

        public static OperationState InitialOperationState
        {
            get => initialOperationState;
            set => initialOperationState = value;
        }

        public static bool AttemptWriteResourcesForDirectAccess
        {
            get => attemptWriteResourcesForDirectAccess;
            set => attemptWriteResourcesForDirectAccess = value;
        }

        public static string ContentDeliveryUrl
        {
            get => contentDeliveryUrl;
            set
            {
                contentDeliveryUrl = value;

                // Last() from System.Linq reads the final character, and the empty check guards it
                // because Last() throws on an empty sequence. For example, "cdn" becomes "cdn/"
                // while "cdn/" is kept as is, so the slash is never doubled.
                if (!string.IsNullOrEmpty(contentDeliveryUrl) && contentDeliveryUrl.Last() != '/')
                {
                    contentDeliveryUrl += "/";
                }
            }
        }

        /// <summary>
        /// Returns the normalised URL, or an empty string when it is null, so callers can join it
        /// to a relative path without a null check; an empty URL also yields an empty string.
        /// </summary>
        public static string GetContentDeliveryUrlAsEmptyStringInsteadOfNull()
        {
            if(ContentDeliveryUrl == null)
            {
                return string.Empty;
            }

            return ContentDeliveryUrl;
        }

        public static bool RedirectToContentDeliveryUrl
        {
            get => redirectToContentDeliveryUrl;
            set => redirectToContentDeliveryUrl = value;
        }

        public static int ConnectionKeepAliveIntervalSeconds
        {
            get => connectionKeepAliveIntervalSeconds;
            set => connectionKeepAliveIntervalSeconds = value;
        }

        public static int ConnectionKeepAliveTimeoutSeconds
        {
            get => connectionKeepAliveTimeoutSeconds;
            set => connectionKeepAliveTimeoutSeconds = value;
        }

        public static bool EnableDebugController
        {
            get => enableDebugController;
            set => enableDebugController = value;
        }

        public static int ServerToClientCacheSingleExecuteLimit
        {
            get => serverToClientCacheSingleExecuteLimit;
            set => serverToClientCacheSingleExecuteLimit = value;
        }

        public static int ServerToClientCacheSingleExecutionIntervalMilliseconds
        {
            get => serverToClientCacheSingleExecutionIntervalMilliseconds;
            set => serverToClientCacheSingleExecutionIntervalMilliseconds = value;
        }

        public static int ServerToClientCacheDisposalSeconds
        {
            get => serverToClientCacheDisposalSeconds;
            set => serverToClientCacheDisposalSeconds = value;
        }
    }
}
