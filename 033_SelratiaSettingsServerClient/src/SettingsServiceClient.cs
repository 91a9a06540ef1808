/*
 * Fetches custom settings per platform from a settings server and layers local sources over them.
 * A lookup checks, in order, a prefixed configuration key, per-platform entries read from
 * configuration, and overrides registered in a static map. Only then does it use the server list
 * held in a per-platform cache, reloading it once with a forced load when the setting is missing.
 * Cache access is serialized by one semaphore and server loads by another, and a cache-state
 * service can force a reload when the state it reports for a platform changes. Each request is
 * built anew and carries a bearer token from the Microsoft identity client library when one is
 * obtained, otherwise an API key if one is configured; non-success responses are retried once,
 * except for the ping check.
 */
using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Text;
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Client.Configuration;
using Selratia.SettingsServer.Client.CustomConfiguration;
using Selratia.SettingsServer.Client.Caching;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using ArgumentException = System.ArgumentException;

namespace Selratia.SettingsServer.Client
{
    public class SettingsServiceClient
    {
        /// <summary>
        /// Static and shared by every instance; created once, so overrides registered earlier are
        /// kept when a client is created.
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentDictionary<string, Func<string>>> overrides = new();

        /// <summary>
        /// Configuration key prefix: a key made of this prefix plus the setting id overrides that
        /// setting for any platform, ahead of every other source.
        /// </summary>
        [Obsolete("Please use CustomSettings")]
        private const string ObsoleteSettingOverridePrefix = "PLATFORM_SETTING_";

        private readonly ILogger? log;
        private readonly IConfiguration? configuration;
        private readonly ClientConfig clientConfig;
        /// <summary>
        /// Per-platform cache of server setting lists, keyed by platform id and created with the
        /// five-minute default lifetime.
        /// </summary>
        private readonly CustomMemoryCache<List<CustomSetting>> cache;
        private readonly ICacheStateService cacheStateService;
        private readonly CustomSettingsConfigReader customSettingsConfigReader = new();
        /// <summary>
        /// Last cache state seen per platform; IsCacheRefreshRequired compares against it to decide
        /// when a platform's list must be reloaded.
        /// </summary>
        private readonly ConcurrentDictionary<string, Guid?> lastCacheStates = new();
        /// <summary>
        /// Admits one LoadSettings call at a time into the cache for this instance, whatever the
        /// platform.
        /// </summary>
        private readonly SemaphoreSlim cacheSemaphoreSlim = new (1, 1);
        /// <summary>
        /// Admits one server load at a time; when the load is triggered through LoadSettings, it is
        /// taken inside the cache lock.
        /// </summary>
        private readonly SemaphoreSlim settingsServerLoadSemaphoreSlim = new (1, 1);
        /// <summary>
        /// How long either semaphore is waited for before the call fails with a timeout exception.
        /// </summary>
        private readonly TimeSpan semaphoreTimeout = TimeSpan.FromMinutes(2);
        private readonly IHttpClientProvider httpClientProvider;

        /// <summary>
        /// Reads ClientConfig out of the given configuration, then keeps that same configuration
        /// for the local override lookups.
        /// </summary>
        public SettingsServiceClient(IConfiguration configuration, ILogger? log,
                                     ICacheStateService cacheStateService, IHttpClientProvider httpClientProvider)
            : this(configuration, new NetCoreConfigurationReader(configuration).ProcessConfiguration(), log,
                cacheStateService, httpClientProvider)
        {
        }

        /// <summary>
        /// Pairs the given ClientConfig with a new, empty ConfigurationManager, so the prefixed-key
        /// override never finds a value.
        /// </summary>
        public SettingsServiceClient(ClientConfig clientConfig, ILogger? log, ICacheStateService cacheStateService,
                                     IHttpClientProvider httpClientProvider)
            : this(new ConfigurationManager(), clientConfig, log, cacheStateService, httpClientProvider)
        {
        }

        /// <summary>
        /// A null configuration, ClientConfig or logger throws ArgumentNullException;
        /// cacheStateService and httpClientProvider are stored without a check.
        /// </summary>
        public SettingsServiceClient(IConfiguration configuration, ClientConfig clientConfig, ILogger? log,
                                     ICacheStateService cacheStateService, IHttpClientProvider httpClientProvider)
        {
            ArgumentNullException.ThrowIfNull(configuration);
            ArgumentNullException.ThrowIfNull(clientConfig);
            ArgumentNullException.ThrowIfNull(log);

            this.log = log;
            this.configuration = configuration;
            this.clientConfig = clientConfig;
            this.cacheStateService = cacheStateService;
            this.httpClientProvider = httpClientProvider;
            cache = new CustomMemoryCache<List<CustomSetting>>(Constants.DefaultCacheExpiration, this.log);
        }

        /// <summary>
        /// Returns null when the client id, secret or authority is empty, which leads callers to
        /// fall back to the API key; a builder failure is logged and rethrown.
        /// </summary>
        private IConfidentialClientApplication? TryCreateConfidentialClientApp(ClientConfig config)
        {
            if (string.IsNullOrEmpty(config.ClientId) || string.IsNullOrEmpty(config.ClientSecret) ||
                string.IsNullOrEmpty(config.Authority))
            {
                log?.LogDebug("The config is not set - cannot create MSAL token.");
                return null;
            }

            try
            {
                return ConfidentialClientApplicationBuilder
                       .Create(config.ClientId)
                       .WithClientSecret(config.ClientSecret)
                       .WithAuthority(new Uri(config.Authority))
                       .Build();
            }
            catch (Exception e)
            {
                log?.LogError(e, "Could not create confidential client app.");
                throw;
            }
        }


        private string AcquireApiKeyForClient()
        {
            // A missing API key becomes an empty string, which AddAuthHeader treats as absent.
            return clientConfig.ApiKey ?? "";
        }

        /// <summary>
        /// Builds a new confidential client app on each call and requests a client-credentials
        /// token for the single configured scope. It returns an empty string when no app can be
        /// built, which makes AddAuthHeader use the API key instead. It is virtual, so a subclass
        /// can supply tokens another way.
        /// </summary>
        protected virtual async Task<string> AcquireTokenForClient()
        {
            var app = TryCreateConfidentialClientApp(clientConfig);
            if (app == null)
            {
                log?.LogDebug("No secure app - no token.");
                return "";
            }

            try
            {
                string[] scopes = {clientConfig.ApplicationUriScope!};

                var result = await app.AcquireTokenForClient(scopes)
                                      .ExecuteAsync()
                                      .ConfigureAwait(false);

                return result.AccessToken;
            }
            catch (Exception e)
            {
                log?.LogError(e, "Could not acquire access token for client.");
                throw;
            }
        }


        /// <summary>
        /// Registers or replaces the function for a platform and setting. The function itself is
        /// stored rather than its value, so it is invoked again on every lookup.
        /// </summary>
        public static void RegisterOverride(string platformId, string settingId, Func<string> settingFunc)
        {
            var option = overrides.GetOrAdd(platformId, _ => new ConcurrentDictionary<string, Func<string>>());
            option.AddOrUpdate(settingId, settingFunc, (_, _) => settingFunc);
        }

        /// <summary>
        /// Builds a CustomSetting from the registered function's current return value; no
        /// description is set.
        /// </summary>
        private static bool TryGetOverride(string platformId, string settingId, out CustomSetting? value)
        {
            if (overrides.TryGetValue(platformId, out var settingPairs))
            {
                if (settingPairs.TryGetValue(settingId, out var func))
                {
                    value = new CustomSetting()
                            {
                                PlatformId = platformId, Identifier = settingId, Value = func.Invoke()
                            };
                    return true;
                }
            }

            value = null;

            return false;
        }

        /// <summary>
        /// The prefixed key is tried before per-platform configuration, so it wins even when a
        /// platform entry exists for the same setting.
        /// </summary>
        private bool TryGetFromConfig(string platformId, string settingId, out CustomSetting? setting)
        {
            if (ObsoleteTryGetFromEnvVar(settingId, out setting))
            {
                return true;
            }

            return TryGetFromConfiguration(platformId, settingId, out setting);
        }

        /// <summary>
        /// Matches platform and setting ids exactly. SingleOrDefault throws
        /// InvalidOperationException if configuration holds two entries for the same platform, or
        /// the same setting twice within one platform. A null configured value becomes an empty
        /// string.
        /// </summary>
        private bool TryGetFromConfiguration(string platformId, string settingId, out CustomSetting? customSetting)
        {
            var overrideConfig = CustomSettingsOverrides.SingleOrDefault(i => i.PlatformId == platformId);
            if (overrideConfig is null)
            {
                customSetting = null;
                return false;
            }

            var config = overrideConfig.Entries.SingleOrDefault(i => i.SettingsId == settingId);
            if (config is null)
            {
                customSetting = null;
                return false;
            }

            customSetting = new CustomSetting()
                            {
                                PlatformId = platformId, Identifier = settingId, SettingDescription = "",
                                Value = config.Value ?? ""
                            };
            return true;
        }


        private IReadOnlyCollection<CustomSettingsConfig>? customSettingsOverrides;

        /// <summary>
        /// Read from configuration on first use and kept for the instance's lifetime, so later
        /// configuration changes are not seen.
        /// </summary>
        private IReadOnlyCollection<CustomSettingsConfig> CustomSettingsOverrides => customSettingsOverrides ??=
            customSettingsConfigReader.ReadSettingsFromConfig(configuration);

        /// <summary>
        /// Ignores the platform: the result carries PlatformId "Override" whatever platform was
        /// asked for.
        /// </summary>
        [Obsolete("Please use 'CustomSettingsConfigReader' instead.")]
        private bool ObsoleteTryGetFromEnvVar(string settingId, out CustomSetting? setting)
        {
            var value = configuration[ObsoleteSettingOverridePrefix + settingId];

            if (value != null)
            {
                setting = new CustomSetting()
                          {
                              PlatformId = "Override", Identifier = settingId, Value = value
                          };
                return true;
            }

            setting = null;
            return false;
        }


        /// <summary>
        /// Returns the platform's server list through the cache only; local and registered
        /// overrides are not merged in.
        /// </summary>
        public async Task<List<CustomSetting>> GetSettings(string platformId, bool forceLoad = false)
        {
            return await LoadSettings(platformId, forceLoad).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a PUT with the setting serialized as JSON to the settings endpoint; a failing
        /// status is retried once, then throws.
        /// </summary>
        public async Task Update(string platformId, string settingIdentifier, string overrideValue)
        {
            var apiUrl = GetSettingsServerUrl();
            var uri = $"{apiUrl}{Constants.SettingsEndpoint}";

            // The factory builds a new request and body for each attempt, since SendAsync may send
            // twice.
            await SendAsync(async () =>
            {
                var request = await CreateRequestMessage(new Uri(uri), HttpMethod.Put);
                request.Content = CustomSettingContent(platformId, settingIdentifier, overrideValue);
                return request;
            }, false);
        }

        private string GetSettingsServerUrl()
        {
            return clientConfig.ApplicationUri;
        }

        private static StringContent CustomSettingContent(string platformId, string settingIdentifier,
                                                          string? overrideValue)
        {
            return new StringContent(
                JsonConvert.SerializeObject(new CustomSetting()
                                            {
                                                PlatformId = platformId, Identifier = settingIdentifier,
                                                Value = overrideValue
                                            }), Encoding.UTF8,
                "application/json");
        }

        /// <summary>
        /// Performs the same lookup as TryGetSetting, but a missing setting throws
        /// SettingNotFoundException instead of returning null.
        /// </summary>
        public async Task<CustomSetting> GetSetting(string platformId, string settingId, bool forceLoad = false)
        {
            var setting = await TryGetSetting(platformId, settingId, forceLoad);
            if (setting is null)
            {
                throw new SettingNotFoundException("setting " + settingId + " not found");
            }

            return setting;
        }

        public async Task<CustomSetting?> TryGetSetting(string platformId, string settingId, bool forceLoad = false)
        {
            // An empty or whitespace platform id throws; the setting id is not checked.
            ArgumentException.ThrowIfNullOrWhiteSpace(platformId);

            // Local sources are checked before any server call, so they answer even when the
            // server cannot be reached.
            if (TryGetFromConfig(platformId, settingId, out var setting))
            {
                return setting;
            }

            if (TryGetOverride(platformId, settingId, out setting))
            {
                return setting;
            }

            var settings = await LoadSettings(platformId, forceLoad).ConfigureAwait(false);

            var result = settings.FirstOrDefault(s => s.Identifier == settingId);

            // Example: with forceLoad false and the setting missing from the cached list, a second
            // load with forceLoad true fetches a fresh list, which picks up a setting added on the
            // server since the list was cached. With forceLoad true from the start, the first miss
            // returns null at once.
            if (result is not null || forceLoad)
            {
                return result;
            }
            else
            {
                settings = await LoadSettings(platformId, true).ConfigureAwait(false);

                result = settings.FirstOrDefault(s => s.Identifier == settingId);
            }

            return result;
        }

        /// <summary>
        /// Combines the platforms that have the setting on the server, in per-platform
        /// configuration and in registered overrides.
        /// </summary>
        public async Task<List<string>> GetPlatformIds(string settingId)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(settingId);

            var apiUrl = GetSettingsServerUrl();
            // The setting id is escaped so characters such as & or spaces stay within the query
            // value.
            var uri = $"{apiUrl}{Constants.SettingsEndpoint}?identifier={Uri.EscapeDataString(settingId)}";

            var response = await SendAsync(() => CreateRequestMessage(new Uri(uri), HttpMethod.Get), false)
                               .ConfigureAwait(false);

            // A body of JSON null deserializes to null and is treated as an empty list.
            var fromServer = await ReadAsync<List<string>>(response).ConfigureAwait(false) ?? new List<string>();

            var fromConfig = CustomSettingsOverrides
                             .Where(c => c.Entries.Any(e => e.SettingsId == settingId))
                             .Select(c => c.PlatformId);

            var fromRegisteredOverride = overrides
                                         .Where(o => o.Value.ContainsKey(settingId))
                                         .Select(o => o.Key);

            // Union drops duplicates and ordinal ordering sorts by code point; for example, server
            // [b, a], configuration [a] and registered [C] give [C, a, b].
            return
                fromServer
                    .Union(fromConfig)
                    .Union(fromRegisteredOverride)
                    .OrderBy(i => i, StringComparer.Ordinal)
                    .ToList();
        }

        /// <summary>
        /// Returns the platform's list from the cache, passing the cache the platform id, forceLoad
        /// and a loader that calls the server.
        /// </summary>
        private async Task<List<CustomSetting>> LoadSettings(string platformId, bool forceLoad,
                                                             CancellationToken ct = default)
        {
            // Done before taking the cache lock, so the state check and lastCacheStates update are
            // not serialized.
            if (await IsCacheRefreshRequired(platformId).ConfigureAwait(false))
            {
                forceLoad = true;
            }

            var cachelockAquired = false;

            try
            {
                // Waits at most semaphoreTimeout; a false result means the wait timed out, and the
                // call throws rather than touch the cache unguarded.
                cachelockAquired = await cacheSemaphoreSlim.WaitAsync(semaphoreTimeout, ct).ConfigureAwait(false);

                if (!cachelockAquired)
                {
                    throw new Exception("Semaphore timeout issue.");
                }

                return await cache.GetOrCreateWithFallback(platformId, forceLoad,
                                                           () => LoadSettingsFromServer(platformId, ct))
                                  .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log?.LogError(e, "cache access issue");
                throw;
            }
            finally
            {
                // Releases only when the wait succeeded; releasing a SemaphoreSlim already at its
                // maximum count of one would throw SemaphoreFullException.
                if (cachelockAquired)
                {
                    // A release failure is logged and not rethrown, so it does not replace the
                    // result or exception already leaving the method.
                    try
                    {
                        cacheSemaphoreSlim.Release();
                    }
                    catch (Exception e)
                    {
                        log?.LogError(e, "cacheSemaphoreSlim release issue");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the platform's reported cache state differs from the last one stored
        /// for it, storing the new state at the same time.
        /// </summary>
        private async Task<bool> IsCacheRefreshRequired(string platformId)
        {
            // The source is given one minute. If the token has been cancelled by the time the call
            // returns, the result is discarded and only logged, and no reload is forced.
            using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(1));

            // Without a cache-state source, no reload is forced here.
            if (cacheStateService is null)
            {
                return false;
            }

            var currentCacheState = await cacheStateService.GetCurrentCacheStateAsync(platformId, cancellationTokenSource.Token)
                                                           .ConfigureAwait(false);

            if (!cancellationTokenSource.Token.IsCancellationRequested)
            {
                // Any change, including back to null, forces a reload; the last state is kept per
                // platform.
                lastCacheStates.TryGetValue(platformId, out var previousCacheState);
                // Example: on the first call for a platform, the source returns G1; nothing stored
                // yet reads as null, which differs from G1, so G1 is stored and true is returned.
                // The next call returning G1 gives false. A source that always returns null, as
                // DummyCacheStateService does, never forces a reload.
                if (previousCacheState != currentCacheState)
                {
                    lastCacheStates[platformId] = currentCacheState;
                    return true;
                }
            }
            else
            {
                log?.LogError("GetCurrentCacheStateAsync timeout");
            }

            return false;
        }

        /// <summary>
        /// Fetches the platform's list with a GET to the settings endpoint followed by the platform
        /// id, under its own semaphore.
        /// </summary>
        private async Task<List<CustomSetting>> LoadSettingsFromServer(string platformId,
                                                                       CancellationToken ct = default)
        {
            log?.LogDebug("loading settings from server");

            var lockAquired = false;

            try
            {
                lockAquired = await settingsServerLoadSemaphoreSlim.WaitAsync(semaphoreTimeout, ct)
                                                                   .ConfigureAwait(false);

                if (!lockAquired)
                {
                    throw new Exception("Semaphore timeout issue.");
                }

                var apiUrl = GetSettingsServerUrl();
                var uri = $"{apiUrl}{Constants.SettingsEndpoint}{platformId}";

                // A non-success status is retried once by SendAsync and then throws; the exception
                // is logged here and rethrown to LoadSettings, which logs it again.
                var response = await SendAsync(() => CreateRequestMessage(new Uri(uri), HttpMethod.Get), false);

                return await ReadAsync<List<CustomSetting>>(response);
            }
            catch (Exception e)
            {
                log?.LogError(e, "server access issue");
                throw;
            }
            finally
            {
                if (lockAquired)
                {
                    try
                    {
                        settingsServerLoadSemaphoreSlim.Release();
                    }
                    catch (Exception e)
                    {
                        log?.LogError(e, "semaphoreSlim release issue");
                    }
                }
            }
        }

        /// <summary>
        /// Calls the authorized ping path, and the status code alone decides the result; the body
        /// is read only for the warning log. Transport and token failures still throw rather than
        /// return false.
        /// </summary>
        public async Task<bool> HasAuthorizedConnection()
        {
            var apiUrl = GetSettingsServerUrl();
            var uri = $"{apiUrl}{Constants.PingEndpoint}Authorized";

            // Non-success statuses are returned as is, so the false branch below reports them.
            var response = await SendAsync(() => CreateRequestMessage(new Uri(uri), HttpMethod.Get), true);
            var content = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                log?.LogWarning("Ping request for '{Uri}' was not successful. Return code: '{Code}'. Response: '{ResponseText}'",
                    uri, response.StatusCode, content);
            }

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// A bearer token takes precedence: when both are present, only the Authorization header is
        /// sent and the API key is left out. With neither, the request goes out without
        /// credentials.
        /// </summary>
        private void AddAuthHeader(HttpRequestMessage httpRequestMessage, string accessToken, string apiKey)
        {
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                return;
            }

            if (!string.IsNullOrWhiteSpace(apiKey))
            {
                httpRequestMessage.Headers.Add("x-api-key", apiKey);
                return;
            }

            log?.LogDebug("Neither JWT nor API-key defined.");
        }

        private static void AddMediaTypeHeader(HttpRequestMessage httpRequestMessage)
        {
            // Asks for JSON, which ReadAsync then deserializes.
            httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Acquires credentials for each request, so every attempt, retries included, goes through
        /// token acquisition again.
        /// </summary>
        private async Task<HttpRequestMessage> CreateRequestMessage(Uri uri, HttpMethod httpMethod)
        {
            var accessToken = await AcquireTokenForClient().ConfigureAwait(false);
            var apiKey = AcquireApiKeyForClient();

            var httpRequestMessage =
                new HttpRequestMessage(httpMethod, uri);

            AddAuthHeader(httpRequestMessage, accessToken, apiKey);

            AddMediaTypeHeader(httpRequestMessage);

            return httpRequestMessage;
        }

        /// <summary>
        /// Takes a factory rather than a request because an HttpRequestMessage cannot be sent
        /// twice; the factory is invoked again for the retry.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(Func<Task<HttpRequestMessage>> httpRequestMessage,
                                                          bool ignoreStatusCode)
        {
            var httpClient = httpClientProvider.GetHttpClient();
            var httpRequestMessageInstance = await httpRequestMessage.Invoke();
            var response = await httpClient.SendAsync(httpRequestMessageInstance);

            // ignoreStatusCode returns the first response as is; only the ping check passes true.
            if (response.IsSuccessStatusCode || ignoreStatusCode)
            {
                log?.LogDebug("Http return code: '{Code}' | Uri: {Uri}", response.StatusCode, response.RequestMessage?.RequestUri);
                return response;
            }

            log?.LogWarning("after 1st trial -> http status code: '{Code}' | Uri: {Uri}", response.StatusCode, response.RequestMessage?.RequestUri);

            // The retry happens immediately, with no delay, and its failure is final.
            var httpClientSecondTry = httpClientProvider.GetHttpClient();
            httpRequestMessageInstance = await httpRequestMessage.Invoke();
            response = await httpClientSecondTry.SendAsync(httpRequestMessageInstance);

            if (response.IsSuccessStatusCode)
            {
                log?.LogDebug("Http return code: '{Code}' | Uri: {Uri}", response.StatusCode, response.RequestMessage?.RequestUri);
                return response;
            }

            // The body is read so that the error log and the thrown message include the server's
            // reply.
            var content = await response.Content.ReadAsStringAsync();
            log?.LogError("Request to {Uri} failed with return code '{Code}' and message content '{Content}'",
                response.RequestMessage?.RequestUri, response.StatusCode, content);

            throw new Exception(
                $"Request to '{response.RequestMessage?.RequestUri}' failed with return code '{response.StatusCode}'. Content: '{content}'.");
        }

        /// <summary>
        /// Deserializes the body with Newtonsoft.Json; a read or parse failure is logged with the
        /// raw body and rethrown.
        /// </summary>
        private async Task<T> ReadAsync<T>(HttpResponseMessage httpResponseMessage) where T : class
        {
            // Initialized so the log has a value even when reading the body itself fails.
            var json = "";
            try
            {
                json = await httpResponseMessage.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(json)!;
            }
            catch (Exception e)
            {
                log?.LogError(e, "Could not read response from request '{Uri}' into a JSON object of type '{Type}'. Content: '{Content}'",
                    httpResponseMessage.RequestMessage?.RequestUri, typeof(T), json);
                throw;
            }
        }
    }
}
