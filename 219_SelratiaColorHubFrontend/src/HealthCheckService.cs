/*
 * Evaluates named health metrics for the frontend and reports each one as a MonitoringStatus.
 * Metric names map to delegates in two tables: one for checks that need only the request URI, and
 * one for checks that also need a platform id. A platform check reads that platform's
 * PosBackendUrl setting from the settings server, then calls the backend's health endpoints
 * through a shared HttpClient. GetHealth starts the selected checks and awaits them together, and
 * GetHealthWithoutPlatform routes through it. The remote checks log exceptions and return Error
 * statuses instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;


namespace Selratia.ColorHub.Frontend
{
    /// <inheritdoc />
    public class HealthCheckService
    {
        /// <summary>
        /// Stamped as the Application of every status built by the two factory helpers at the end.
        /// </summary>
        private const string Application = "Selratia.POS.Frontend";
        /// <summary>
        /// Metric names are the dictionary keys that callers pass in the metrics list; matching
        /// uses the default ordinal, case-sensitive comparer, with no trimming.
        /// </summary>
        private const string PosFrontendAssemblyVersionMetric = "PosFrontendAssemblyVersion";
        private const string PosFrontendAvailableMetric = "PosFrontendAvailableMetric";
        private const string PosBackendAvailableMetric = "PosFrontendBackendAvailable";
        private const string PosPlatformSettingServiceAvailableMetric = "PosFrontendPlatformSettingServiceAvailable";
        private const string PosBackendCompatibilityMetric = "PosFrontendBackendCompatibilityMetric";

        /// <summary>
        /// Static, so one client and its connections are shared by every instance of this service.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly ILogger<HealthCheckService> logger;
        private readonly ISettingsServiceClient settingsServiceClient;

        /// <summary>
        /// Each delegate receives the service as an argument because a field initializer cannot
        /// reference the instance being constructed.
        /// </summary>
        private readonly Dictionary<string, Func<HealthCheckService, string, Task<MonitoringStatus>>> nonPlatformMetricToFuncMap = new Dictionary<string, Func<HealthCheckService, string, Task<MonitoringStatus>>>
        {
            {
                PosFrontendAssemblyVersionMetric, async (service, requestUri) => await Task.Run(() => service.GetPosVersion(requestUri))
            },
            {
                PosFrontendAvailableMetric, async (service, requestUri) => await Task.Run(() => service.Available(requestUri))
            },
            {
                PosPlatformSettingServiceAvailableMetric, async (service, requestUri) => await Task.Run(() => service.PlatformSettingsServiceAvailable(requestUri))
            }
        };

        /// <summary>
        /// These checks need a platform id as the third argument, which they use to look up the
        /// backend URL.
        /// </summary>
        private readonly Dictionary<string, Func<HealthCheckService, string, string, Task<MonitoringStatus>>> platformMetricsToFuncMap = new Dictionary<string, Func<HealthCheckService, string, string, Task<MonitoringStatus>>>
        {
            {
                PosBackendAvailableMetric, async (service, requestUri, platform) => await Task.Run(() => service.BackendAvailable(requestUri, platform))
            },
            {
                PosBackendCompatibilityMetric, async (service, requestUri, platform) => await Task.Run(() => service.BackendCompatible(requestUri, platform))
            }
        };

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="logger">The logger</param>
        /// <param name="settingsServiceClient">service for the settings server.</param>
        public HealthCheckService(ILogger<HealthCheckService> logger, ISettingsServiceClient settingsServiceClient)
        {
            this.logger = logger;
            this.settingsServiceClient = settingsServiceClient;
        }

        /// <inheritdoc />
        public async Task<MonitoringStatus[]> GetHealth(string metrics, string requestUri, string platform = null)
        {
            IEnumerable<Func<HealthCheckService, string, Task<MonitoringStatus>>> nonPlatformTasks;
            IEnumerable<Func<HealthCheckService, string, string, Task<MonitoringStatus>>> platformTasks;

            // no parameter received from GET URL: return all registered monitoring metrics
            if (string.IsNullOrEmpty(metrics))
            {
                // A null or empty metrics string selects every registered metric in both maps.
                nonPlatformTasks = nonPlatformMetricToFuncMap.Values;
                platformTasks = platformMetricsToFuncMap.Values;
            }
            else // return all requested monitoring metrics
            {
                // Unknown names are dropped silently, and repeated names are not merged:
                // "PosFrontendAvailableMetric;PosFrontendAvailableMetric" yields two delegates and
                // two statuses. TryGetValue cannot fail after ContainsKey.
                nonPlatformTasks = metrics.Split(';').Where(i => nonPlatformMetricToFuncMap.ContainsKey(i)).Select(metric =>
                    {
                        nonPlatformMetricToFuncMap.TryGetValue(metric, out var action);
                        return action;
                    })
                    .OfType<Func<HealthCheckService, string, Task<MonitoringStatus>>>();
                platformTasks = metrics.Split(';').Where(i => platformMetricsToFuncMap.ContainsKey(i)).Select(metric =>
                    {
                        platformMetricsToFuncMap.TryGetValue(metric, out var action);
                        return action;
                    })
                    .OfType<Func<HealthCheckService, string, string, Task<MonitoringStatus>>>();
            }

            // ToArray invokes every delegate immediately, so the checks start before anything is
            // awaited. PLINQ without AsOrdered may reorder the tasks, so the result order is not
            // tied to the request order.
            var nonPlatformMonitoringStatusAsyncTasks = nonPlatformTasks.AsParallel().Select(async func => await func(this, requestUri)).ToArray();

            // no platformId parameter received from GET URL: ignore platform related monitoring metrics
            if (platform is null) return await Task.WhenAll(nonPlatformMonitoringStatusAsyncTasks);

            // Reached only when a platform was given. Task.WhenAll keeps the order of its input,
            // so all non-platform statuses come before all platform statuses.
            var platformMonitoringStatusAsyncTasks = platformTasks.AsParallel().Select(async func => await func(this, requestUri, platform)).ToArray();
            return await Task.WhenAll(nonPlatformMonitoringStatusAsyncTasks.Concat(platformMonitoringStatusAsyncTasks));
        }

        /// <inheritdoc />
        public async Task<MonitoringStatus[]> GetHealthWithoutPlatform(string metrics, string requestUri)
        {
            // no parameter received from GET URL: return all registered monitoring metrics
            if (string.IsNullOrEmpty(metrics))
                return await GetHealth(string.Join(";", nonPlatformMetricToFuncMap.Keys.ToList()), requestUri);

            var result = new List<MonitoringStatus>();
            // Collects both platform metrics and unknown names; every one of them later gets the
            // same "requires a platform" error.
            IList<string> incompatibleMetrics = new List<string>();
            IList<string> compatibleNonPlatformMetrics = new List<string>();

            // return any requested monitoring metrics that do not require platform
            foreach (var metric in metrics.Split(';'))
                if (nonPlatformMetricToFuncMap.ContainsKey(metric))
                    compatibleNonPlatformMetrics.Add(metric);
                else
                    incompatibleMetrics.Add(metric);

            // If no requested name was a non-platform metric, the joined string is empty, and
            // GetHealth then returns all non-platform metrics. For example,
            // "PosFrontendBackendAvailable" alone yields three Ok-or-error statuses plus one
            // platform error.
            result.AddRange(await GetHealth(string.Join(";", compatibleNonPlatformMetrics), requestUri));

            // return an error status for each metric that requires a platform
            foreach (var metric in incompatibleMetrics)
                result.Add(CreateErrorMonitoringStatus(metric, "This metric requires a platform to be evaluated", requestUri));
            return result.ToArray();
        }

        /// <inheritdoc />
        private async Task<MonitoringStatus> PlatformSettingsServiceAvailable(string requestUri)
        {
            try
            {
                // A true result reports Ok with the value true. A false result falls through to
                // the plain error below.
                if (await settingsServiceClient.HasAuthorizedConnection())
                {
                    // If connection is optimal, return optimal settings
                    return CreateMonitoringStatus(PosPlatformSettingServiceAvailableMetric, requestUri, true);
                }

                return CreateErrorMonitoringStatus(PosPlatformSettingServiceAvailableMetric, "Can not connect to Platform-Settings-Service", requestUri);
            }
            catch (Exception e)
            {
                logger.LogError(e, "platform settings server access error");
                return CreateErrorMonitoringStatus(PosPlatformSettingServiceAvailableMetric, "Can not connect to Platform-Settings-Service : " + e.Message, requestUri);
            }
        }

        /// <summary>
        /// Reports Ok only when the frontend version string exactly equals the Value string in the
        /// backend's /api/health/Version response.
        /// </summary>
        private async Task<MonitoringStatus> BackendCompatible(string requestUri, string platformId)
        {
            // Get Frontend version
            var version = await GetPosVersion(requestUri);
            // Null when GetPosVersion returned an error, because its Value is null.
            string frontendVersion = version.Value as string;

            if (string.IsNullOrEmpty(frontendVersion))
            {
                return CreateErrorMonitoringStatus(PosBackendCompatibilityMetric, "Can't retrieve frontend version", requestUri);
            }
            
            // Call backend version service
            MonitoringStatus remoteBackendVersion;

            try
            {
                // Get backend url from platform settings
                CustomSetting posBackendUrlSettingForPlatform = await settingsServiceClient.GetSetting(platformId, "PosBackendUrl", true);
                // The path is appended directly, so a setting ending in "/" produces a double
                // slash.
                string requestUriVersion = $"{posBackendUrlSettingForPlatform.Value}/api/health/Version";

                HttpResponseMessage backendResponse = await HttpClient.GetAsync(requestUriVersion);
                // A non-success status code throws here and becomes an Error status in the catch
                // block.
                backendResponse.EnsureSuccessStatusCode();

                string content = await backendResponse.Content.ReadAsStringAsync();
                // Content of "null" deserializes to null, which the check below turns into an
                // error.
                remoteBackendVersion = JsonConvert.DeserializeObject<MonitoringStatus>(content);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error retrieving backend version");
                return CreateErrorMonitoringStatus(PosBackendCompatibilityMetric, "Error retrieving backend version : " + e.Message, requestUri);
            }

            // The backend's own version metric must also be Ok.
            if (remoteBackendVersion == null || remoteBackendVersion.MetricStatus != MetricStatus.Ok)
            {
                return CreateErrorMonitoringStatus(PosBackendCompatibilityMetric, "Error retrieving backend version", requestUri);
            }

            // Are versions identical ?
            if (!frontendVersion.Equals(remoteBackendVersion.Value as string))
            {
                // Reached on any mismatch, including a backend Value that Newtonsoft did not
                // deserialize as a string, since "as string" then gives null.
                return CreateErrorMonitoringStatus(PosBackendCompatibilityMetric,
                    $"Frontend ({frontendVersion}) and Backend ({remoteBackendVersion.Value}) are not the same", requestUri);
            }

            return CreateMonitoringStatus(PosBackendCompatibilityMetric, requestUri, true);
        }

        /// <summary>
        /// Only a success status code from the backend's Available endpoint matters; the body is
        /// not read.
        /// </summary>
        private async Task<MonitoringStatus> BackendAvailable(string requestUri, string platformId)
        {
            try
            {
                // Get backend url from platform settings
                CustomSetting posBackendUrlSettingForPlatform = await settingsServiceClient.GetSetting(platformId, "PosBackendUrl", true);
                string requestUriHealth = $"{posBackendUrlSettingForPlatform.Value}/api/health/Available";

                HttpResponseMessage backendResponse = await HttpClient.GetAsync(requestUriHealth);
                backendResponse.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error connecting backend");
                return CreateErrorMonitoringStatus(PosBackendAvailableMetric, "Error connecting to backend : " + e.Message, requestUri);
            }

            return CreateMonitoringStatus(PosBackendAvailableMetric, requestUri, true);
        }

        private Task<MonitoringStatus> Available(string requestUri)
        {
            // Always Ok with the value true: if this code runs at all, the process is answering.
            return Task.FromResult(CreateMonitoringStatus(PosFrontendAvailableMetric, requestUri, true));
        }

        private Task<MonitoringStatus> GetPosVersion(string requestUri)
        {
            string versionAssemblyVersionWithPreleaseLablel = typeof(HealthCheckService).Assembly.GetVersionWithPreleaseLabel();
            // A null or empty version string falls through to the error status.
            if (!string.IsNullOrEmpty(versionAssemblyVersionWithPreleaseLablel))
            {
                return Task.FromResult(CreateMonitoringStatus(PosFrontendAssemblyVersionMetric, requestUri, versionAssemblyVersionWithPreleaseLablel));
            }

            return Task.FromResult(CreateErrorMonitoringStatus(PosFrontendAssemblyVersionMetric, "Could not load assembly version", requestUri));
        }

        /// <summary>
        /// Error statuses carry a null Value, which BackendCompatible relies on when it reads the
        /// frontend version.
        /// </summary>
        private static MonitoringStatus CreateErrorMonitoringStatus(string metric, string error, string requestUri)
        {
            return new MonitoringStatus
            {
                Application = Application,
                Metric = metric,
                MetricStatus = MetricStatus.Error,
                Error = error,
                RequestUrl = requestUri,
                Value = null
            };
        }

        /// <summary>
        /// Ok statuses carry an empty Error string rather than null.
        /// </summary>
        private static MonitoringStatus CreateMonitoringStatus(string metric, string requestUri, object value)
        {
            return new MonitoringStatus
            {
                Application = Application,
                Metric = metric,
                MetricStatus = MetricStatus.Ok,
                Error = string.Empty,
                RequestUrl = requestUri,
                Value = value
            };
        }
    }
}
