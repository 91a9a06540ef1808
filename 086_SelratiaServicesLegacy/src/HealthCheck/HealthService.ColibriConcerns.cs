/*
 * Produces health-check MonitoringStatus results for the external services this application
 * depends on. These services are frontends and backends reached through URLs in the settings DTO,
 * the settings server, the spectro server and the platform services backend. A version metric is
 * read by building a per-service health URL in GetRequestUri, fetching a JSON list of
 * MonitoringStatus from it through the shared static HttpClient, and returning the first entry.
 * Compatibility checks compare two such remote versions, or one remote version against the version
 * of an assembly loaded locally by name. Availability and authorization checks call the settings
 * server ping endpoint, the spectro version endpoint or injected client services. Most paths turn
 * exceptions into an error status, but URL building runs outside the try blocks of the direct
 * metric and version-pair methods and can throw to their callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using System.Reflection;
using Selratia.Domain.Tuples;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Domain.Extensions;
using Selratia.Framework.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.SettingsServer.Client;
using Selratia.Services.SettingsServer;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Legacy.HealthCheck
{
    /// <summary>
    /// Holds no mutable state after construction: the settings DTO and the platform id are captured
    /// once in the constructor, so later changes to either are not seen by an existing instance.
    /// </summary>
    public sealed class HealthServiceColibriConcerns : IHealthServiceColibriConcerns
    {
        /// <summary>
        /// Metric names written into MonitoringStatus.Metric. Those passed to GetRequestUri are
        /// also sent to the remote service as the metrics query value, except the ColorHub backend
        /// and frontend names, which GetRequestUri renames first.
        /// </summary>
        internal const string SettingsServerAvailable = "SettingsServerAvailable";
        internal const string SettingsServerAccessAuthorized = "SettingsServerAccessAuthorized";

        internal const string SpectroServerAvailable = "SpectroServerAvailable";
        internal const string SpectroServerAccessAuthorized = "SpectroServerAccessAuthorized";

        internal const string ColorHubFrontendBackendCompatible = "ColorHubFrontendBackendCompatible";
        internal const string ColorHubFrontendVersionMetric = "ColorHubFrontendVersion";
        internal const string ColorHubBackendDbVersionMetric = "ColorHubBackendVersion";
        internal const string ColorHubBackendAssemblyMetric = "ColorHubBackendAssemblyVersion";
        internal const string ColorHubAndColibriCompatible = "ColorHubAndColibriCompatible";

        internal const string BdFrontendBackendCompatible = "BdFrontendBackendCompatible";
        internal const string BdFrontendVersionMetric = "BdFrontendVersion";
        internal const string BdBackendDbVersionMetric = "BdBackendDbVersion";
        internal const string BdBackendAssemblyMetric = "BdBackendAssemblyVersion";
        internal const string BdAndColibriCompatible = "BdAndColibriCompatible";

        internal const string ProduceProductionAssessmentFrontendVersionMetric = "PAFrontendVersion";
        internal const string EvaluationFrontendVersionMetric = "EvalFrontendVersion";

        internal const string EvaluationBackendAssemblyMetric = "EvalBackendAssemblyVersion";
        internal const string EvaluationBackendAndColibriCompatibleMetric = "EvalBackendAndColibriCompatible";

        internal const string PlatformServiceBackendAssemblyMetric = "PlatformServiceBackendAssemblyVersion";
        internal const string PlatformServiceBackendCompatibleMetric = "PlatformServiceBackendCompatible";
        internal const string PlatformServiceBackendAvailableMetric = "PlatformServiceBackendAvailable";
        internal const string PlatformServiceBackendAccessAuthorizedMetric = "PlatformServiceBackendAccessAuthorized";



        /// <summary>
        /// One HttpClient is shared by all instances and calls, so connections are reused. No base
        /// address is set, so every request here passes an absolute URI.
        /// </summary>
        static readonly HttpClient httpClient = new HttpClient();

        private readonly IConfigurationManager configManager;
        private readonly IColibriLoggerSingleton logger;
        private readonly ISettingsServiceClientService settingsServiceClientService;
        private readonly IWebPlatformSpectroRestClientService webPlatformSpectroRestClientService;
        private readonly IProductInfoHelper productInfoHelper;
        private readonly ILocalServiceSettingsReadService localServiceSettingsReadService;

        /// <summary>
        /// Settings DTO holding the external service URLs. GetRequestUri compares incoming base
        /// URLs against these same fields to choose a URL pattern, so callers must pass values
        /// taken from this object.
        /// </summary>
        private readonly SettingsServerSettingsDto external;
        private readonly IPlatformServicesAccessor platformServicesAccessor;
        /// <summary>
        /// Read once from the PlatformId setting and may be null or empty. For ColorHub that
        /// switches to a URL form without the id; for the other services it leaves the path ending
        /// in a bare slash before the query.
        /// </summary>
        private readonly string? platformId;

        public HealthServiceColibriConcerns(
            IConfigurationManager configManager,
            IColibriLoggerSingleton logger,
            ISettingsServiceClientService settingsServiceClientService,
            IWebPlatformSpectroRestClientService webPlatformSpectroRestClientService,
            IObjectFactory objectFactory,
            IProductInfoHelper productInfoHelper,
            ILocalServiceSettingsReadService localServiceSettingsReadService,
            IPlatformServicesAccessor platformServicesAccessor)
        {
            this.configManager = configManager;
            this.logger = logger;
            this.settingsServiceClientService = settingsServiceClientService;
            this.webPlatformSpectroRestClientService = webPlatformSpectroRestClientService;
            this.productInfoHelper = productInfoHelper;
            this.localServiceSettingsReadService = localServiceSettingsReadService;
            this.platformServicesAccessor = platformServicesAccessor;

            // The user state is created through the object factory only to read the settings DTO.
            // Construction fails with NullReferenceException when that DTO is null, so an instance
            // never exists without its URL source.
            IUserState userState = objectFactory.Create<IUserState>();
            this.external = userState.GetSettingsDto() ?? throw new NullReferenceException("SettingsServerSettingsDto");


            this.platformId = configManager.GetSetting("PlatformId");
            
        }



        /// <summary>
        /// Compares the Bd frontend version with the Bd backend assembly version, each fetched from
        /// its own health URL. The result is Ok only when HealthCheckVersionComparer accepts the
        /// pair.
        /// </summary>
        public Task<MonitoringStatus> GetBdBackendFrontendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return VersionsCompatibleAsync(parameters, BdFrontendBackendCompatible, external.ExternalUrlBrandAndDesignFrontend, BdFrontendVersionMetric, external.ExternalUrlBrandAndDesignBackend, BdBackendAssemblyMetric, ct);
        }
        /// <summary>
        /// Returns the first status the Bd backend reports for the DB version metric; the remote
        /// entry, including its Value, is passed through as received.
        /// </summary>
        public Task<MonitoringStatus> GetBdBackendDbVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlBrandAndDesignBackend, BdBackendDbVersionMetric, ct);
        }

        public Task<MonitoringStatus> GetBdBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlBrandAndDesignBackend, BdBackendAssemblyMetric, ct);
        }


        public Task<MonitoringStatus> GetBdFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlBrandAndDesignFrontend, BdFrontendVersionMetric, ct);
        }

        /// <summary>
        /// Compares the remotely reported Bd backend assembly version with the version of the
        /// locally loaded assembly named in the last argument. The lambda defers the remote call,
        /// so even a URL-building exception is raised inside the helper's try block.
        /// </summary>
        public Task<MonitoringStatus> GetBdAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return GetConcernAndColibriCompatibleMonitoringStatusAsync
                (BdAndColibriCompatible, async () => await GetBdBackendAssemblyVersionAsync(parameters, ct),
                parameters, "Colibri.BrandAndDesign.Abstractions");

        }

        #region ColorHub

        /// <summary>
        /// Works like the Bd pairing, except that GetRequestUri's ColorHub branches rewrite both
        /// metric names before they are sent.
        /// </summary>
        public Task<MonitoringStatus> GetColorHubBackendFrontendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return VersionsCompatibleAsync(parameters,
                ColorHubFrontendBackendCompatible,
                external.ExternalUrlColorHubFrontend,
                ColorHubFrontendVersionMetric,
                external.ExternalUrlColorHubBackend,
                ColorHubBackendAssemblyMetric,
                ct);
        }

        /// <summary>
        /// Sent to the backend as PosBackendVersion. The returned status keeps whatever Metric name
        /// the backend reports, because the first remote entry is returned unchanged.
        /// </summary>
        public Task<MonitoringStatus> GetColorHubBackendDbVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters,
                external.ExternalUrlColorHubBackend, ColorHubBackendDbVersionMetric, ct);
        }

        /// <summary>
        /// Sent as PosBackendAssemblyVersion; this result also feeds
        /// GetColorHubAndColibriCompatibleAsync.
        /// </summary>
        public Task<MonitoringStatus> GetColorHubBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters,
                external.ExternalUrlColorHubBackend, ColorHubBackendAssemblyMetric, ct);
        }


        public Task<MonitoringStatus> GetColorHubFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlColorHubFrontend, ColorHubFrontendVersionMetric, ct);
        }

        public Task<MonitoringStatus> GetColorHubAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return GetConcernAndColibriCompatibleMonitoringStatusAsync
               (ColorHubAndColibriCompatible, async () => await GetColorHubBackendAssemblyVersionAsync(parameters, ct),
               parameters, "Colibri.ColorHub.Abstractions");

        }

        #endregion ColorHub

        #region ProduceProductionAssessment

        /// <summary>
        /// Uses the SubProcess frontend URL, which GetRequestUri routes to the frontend pattern
        /// {base}/health/{platformId}.
        /// </summary>
        public Task<MonitoringStatus> GetProduceProductionAssessmentFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlSubProcessFrontend, ProduceProductionAssessmentFrontendVersionMetric, ct);
        }

        #endregion ProduceProductionAssessment

        #region Evaluation

        public Task<MonitoringStatus> GetEvaluationFrontendVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {

            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlEvaluationFrontend, EvaluationFrontendVersionMetric, ct);

        }

        /// <summary>
        /// Uses the /api/v1/health pattern that the Bd and platform services backends share.
        /// </summary>
        public Task<MonitoringStatus> GetEvaluationBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters,
                external.ExternalUrlEvaluationBackend, EvaluationBackendAssemblyMetric, ct);
        }

        public Task<MonitoringStatus> GetEvaluationBackendAndColibriCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return GetConcernAndColibriCompatibleMonitoringStatusAsync
                (EvaluationBackendAndColibriCompatibleMetric, async () => await GetEvaluationBackendAssemblyVersionAsync(parameters, ct),
                parameters, "Selvera.Evaluation.Abstractions");
        }
        #endregion Evaluation



        public Task<MonitoringStatus> GetSettingsServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetSettingsServerAvailableAsync(parameters, ct);
        }
        /// <summary>
        /// The caller's token is not passed on here; the private method hands
        /// default(CancellationToken) to GetClientAsync.
        /// </summary>
        public Task<MonitoringStatus> GetSettingsServerAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetSettingsServerAccessAuthorizedAsync(parameters);
        }

        public Task<MonitoringStatus> GetSpectroServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetSpectroServerAvailableAsync(parameters, ct);
        }
        public Task<MonitoringStatus> GetSpectroServerAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetSpectroServerAccessAuthorizedAsync(parameters, ct);
        }

        public Task<MonitoringStatus> GetPlatformServiceBackendAvailableAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetPlatformServiceBackendAvailableAsync(parameters, ct);
        }
        /// <summary>
        /// Calls the same IsAvailableAsync as the availability check, so both metrics report the
        /// same boolean under different names.
        /// </summary>
        public Task<MonitoringStatus> GetPlatformServiceBackendAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryGetPlatformServiceBackendAccessAuthorizedAsync(parameters, ct);
        }

        public Task<MonitoringStatus> GetPlatformServiceBackendAssemblyVersionAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return TryCatchFirstMetricAsync(parameters, external.ExternalUrlPlatformServicesBackend, PlatformServiceBackendAssemblyMetric, ct);
        }


        /// <summary>
        /// Compares the platform services backend assembly version with the locally loaded assembly
        /// named by the last argument.
        /// </summary>
        public Task<MonitoringStatus> GetPlatformServiceBackendCompatibleAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            return GetConcernAndColibriCompatibleMonitoringStatusAsync
              (PlatformServiceBackendCompatibleMetric, async () => await GetPlatformServiceBackendAssemblyVersionAsync(parameters, ct),
              parameters, "Colibri.Domain");
        }



        /// <summary>
        /// Builds a compatibility status between one remote version and one local assembly version.
        /// Any exception becomes an error status for the given metric, including Assembly.Load
        /// failing because the named assembly cannot be found.
        /// </summary>
        private async Task<MonitoringStatus> GetConcernAndColibriCompatibleMonitoringStatusAsync(
          string metric,
          Func<Task<MonitoringStatus>> assemblyVersionDelegate,
          HealthCheckParameters parameters,
          string assemblyName)
        {
            try
            {
                MonitoringStatus bdBackendAssemblyVersionMonitoringStatus =
                    await assemblyVersionDelegate().ConfigureAwait(false);

                // A failed remote lookup does not throw here, because the delegate already returns
                // an error status. If that status's Value is a string it is compared as a version;
                // otherwise an empty string is compared.
                string version1 = bdBackendAssemblyVersionMonitoringStatus.Value as string ?? "";

                // Assembly.Load resolves the name through the normal load context, so the version
                // compared is that of the assembly this process actually runs with.
                Assembly colibriDomainAbstractionAssembly = Assembly.Load(new AssemblyName(assemblyName));
                // The extension's result may be null, and null is compared as an empty string.
                string version2 = colibriDomainAbstractionAssembly.GetVersionWithPreleaseLabel() ?? "";

                // The local version goes first and the remote one second. For example, if the
                // comparer returns true for local 2.3.0 and remote 2.3.1, Value becomes
                // 'compatible: True | referenced: 2.3.0 | connected: 2.3.1'.
                bool compatible = HealthCheckVersionComparer.AreMajorAndMinorCompatible(version2, version1);

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = metric,
                    MetricStatus = compatible ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"compatible: {compatible} | referenced: {version2} | connected: {version1}"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(metric, parameters, ce);
            }
        }

        /// <summary>
        /// Reports the settings server as available when an anonymous ping returns a 2xx status. A
        /// non-success code gives Error without an exception, while network or URI failures go
        /// through the catch.
        /// </summary>
        private async Task<MonitoringStatus> TryGetSettingsServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct)
        {
            try
            {
                // The setting value is used as is: the ping path is appended by plain string
                // concatenation, so the setting must hold an absolute base URI.
                string apiUrl = this.configManager.GetSetting("SettingsServer_ApplicationUri") + "/api/ping/Anonymous";

                HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, new Uri(apiUrl));
                // User-agent headers from the product info are attached to this request message,
                // not to the shared client.
                requestMessage.AddUserAgentHeaders(this.productInfoHelper);

                var response = await ((HttpMessageInvoker)httpClient).SendAsync(requestMessage, ct);

                bool isAvailable = response.IsSuccessStatusCode;
                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = SettingsServerAvailable,
                    MetricStatus = isAvailable ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"available: '{isAvailable.ToString()}'"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(SettingsServerAvailable, parameters, ce);
            }
        }

        /// <summary>
        /// Authorized only when a client is obtained and reports an authorized connection. A null
        /// client short-circuits the &amp;&amp;, so HasAuthorizedConnection is never called on
        /// null.
        /// </summary>
        private async Task<MonitoringStatus> TryGetSettingsServerAccessAuthorizedAsync(HealthCheckParameters parameters)
        {
            try
            {

                // Value records both flags, so a missing client ('client available: False') can be
                // told apart from a refused connection.
                ISettingsServiceClient? settingsServiceClient = await this.settingsServiceClientService.GetClientAsync(default(CancellationToken));
                bool clientAvailable = settingsServiceClient != null;

                bool isAuthorized = clientAvailable && await settingsServiceClient!.HasAuthorizedConnection();

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = SettingsServerAccessAuthorized,
                    MetricStatus = isAuthorized ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"isAuthorized: '{isAuthorized.ToString()}' | client available: '{clientAvailable.ToString()}'"
                };
            }
            catch (Exception ce)
            {
                // This is the only check in this class that logs its exception before turning it
                // into a status.
                return this.LogAndCreateMonitoringStatusFromException(parameters, SettingsServerAccessAuthorized, ce);
            }
        }

        private MonitoringStatus LogAndCreateMonitoringStatusFromException(HealthCheckParameters parameters, string metric, Exception e)
        {
            this.logger.ErrorFormat("Could not get health status for metric '{0}'. Error '{1}'.", metric, e);
            return HealthServiceColibriMain.CreateMonitoringStatusFromException(metric, parameters, e);
        }


        /// <summary>
        /// Validates four spectro settings before any network call, then reports the server as
        /// available when GET {SpectroServerUrl}/api/version returns a 2xx status.
        /// </summary>
        private async Task<MonitoringStatus> TryGetSpectroServerAvailableAsync(HealthCheckParameters parameters, CancellationToken ct)
        {
            try
            {
                var spectroServerSettingsDto = await this.localServiceSettingsReadService.GetSpectroServerSettingsAsync(ct);

                // Collects every blank setting, so a single error message names all of them rather
                // than only the first.
                Queue<string> needToBeSetError = new();

                if (string.IsNullOrWhiteSpace(spectroServerSettingsDto.SpectroServerUrl))
                    needToBeSetError.Enqueue("SpectroServerUrl is not defined.");

                if (string.IsNullOrWhiteSpace(spectroServerSettingsDto.SpectroPlatform))
                    needToBeSetError.Enqueue("SpectroPlatform is not defined.");

                if (string.IsNullOrWhiteSpace(spectroServerSettingsDto.SpectroPlatformSecret))
                    needToBeSetError.Enqueue("SpectroPlatformSecret is not defined.");

                if (string.IsNullOrWhiteSpace(spectroServerSettingsDto.IotHubUri))
                    needToBeSetError.Enqueue("IotHubUri is not defined.");

                if (needToBeSetError.Count > 0)
                {
                    // Each message gets a trailing '|'. For example, a blank URL and a blank
                    // IotHubUri give 'SpectroServerUrl is not defined.|IotHubUri is not
                    // defined.|'. The throw lands in the catch below and becomes this metric's
                    // error status.
                    throw new Exception(string.Concat(needToBeSetError.Select(i => i + "|")));
                }

                string url = spectroServerSettingsDto.SpectroServerUrl + "/api/version";
                // Sent on the shared client without the user-agent headers that the settings
                // server ping adds.
                var response = await httpClient
                        .GetAsync(new Uri(url), ct);

                bool isAvailable = response.IsSuccessStatusCode;
                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = SpectroServerAvailable,
                    MetricStatus = isAvailable ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"available: '{isAvailable.ToString()}'"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(SpectroServerAvailable, parameters, ce);
            }
        }

        /// <summary>
        /// Authorization is decided by a platform login attempt. The returned message is copied
        /// into Value, so any text the login returns appears in the health output.
        /// </summary>
        private async Task<MonitoringStatus> TryGetSpectroServerAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct)
        {
            try
            {
                (bool isAuthorized, string message) = await this.webPlatformSpectroRestClientService.PlatformLoginAsync(ct);

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = SpectroServerAccessAuthorized,
                    MetricStatus = isAuthorized ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"isAuthorized: '{isAuthorized.ToString()}' | message: '{message}'"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(SpectroServerAccessAuthorized, parameters, ce);
            }
        }


        /// <summary>
        /// Availability is whatever platformServicesAccessor.IsAvailableAsync returns; no URL is
        /// built here.
        /// </summary>
        private async Task<MonitoringStatus> TryGetPlatformServiceBackendAvailableAsync(HealthCheckParameters parameters, CancellationToken ct)
        {
            try
            {
                bool isAvailable = await platformServicesAccessor.IsAvailableAsync(ct);

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = PlatformServiceBackendAvailableMetric,
                    MetricStatus = isAvailable ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"available: '{isAvailable.ToString()}'"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(PlatformServiceBackendAvailableMetric, parameters, ce);
            }
        }

        /// <summary>
        /// Value reads 'available' because it reports the same IsAvailableAsync boolean as the
        /// availability metric.
        /// </summary>
        private async Task<MonitoringStatus> TryGetPlatformServiceBackendAccessAuthorizedAsync(HealthCheckParameters parameters, CancellationToken ct)
        {
            try
            {
                bool isAvailable = await platformServicesAccessor.IsAvailableAsync(ct);

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = PlatformServiceBackendAccessAuthorizedMetric,
                    MetricStatus = isAvailable ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = $"available: '{isAvailable.ToString()}'"
                };
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(PlatformServiceBackendAccessAuthorizedMetric, parameters, ce);
            }
        }

        /// <summary>
        /// Maps a base URL and a metric to a concrete health endpoint by comparing the base URL
        /// with each configured external URL in order. The first match wins, so if two configured
        /// URLs are equal strings, the earlier branch's pattern is used. For example, with
        /// platformId 'p1', the evaluation backend URL and EvalBackendAssemblyVersion give
        /// '{base}/api/v1/health/p1?metrics=EvalBackendAssemblyVersion'.
        /// </summary>
        private string GetRequestUri(string baseUrl, string metric)
        {

            if (baseUrl == external.ExternalUrlBrandAndDesignBackend ||
                baseUrl == external.ExternalUrlEvaluationBackend ||
                baseUrl == external.ExternalUrlPlatformServicesBackend)
            {
                // An empty or null metric omits the query string entirely.
                var metricsFilter = string.IsNullOrEmpty(metric) ? "" : "?metrics=" + metric;
                string url = $"{baseUrl}/api/v1/health/{platformId}{metricsFilter}";
                return url;

            }
            else if (baseUrl == external.ExternalUrlBrandAndDesignFrontend ||
                     baseUrl == external.ExternalUrlSubProcessFrontend ||
                     baseUrl == external.ExternalUrlEvaluationFrontend)
            {
                // Frontends use /health/{platformId} without the /api/v1 prefix that the backends
                // use.
                var metricsFilter = string.IsNullOrEmpty(metric) ? "" : "?metrics=" + metric;
                string url = $"{baseUrl}/health/{platformId}{metricsFilter}";
                return url;
            }
            else if (baseUrl == external.ExternalUrlColorHubBackend)
            {
                // The two ColorHub backend constants are renamed, and any other metric is sent
                // unchanged. With an empty platformId, the assembly metric gives
                // '{base}/api/health?metrics=PosBackendAssemblyVersion'; with 'p1' it gives
                // '{base}/api/p1/health?metrics=PosBackendAssemblyVersion'.
                string AdaptedMetric;
                if (metric == ColorHubBackendDbVersionMetric)
                {
                    AdaptedMetric = "PosBackendVersion";
                }
                else if (metric == ColorHubBackendAssemblyMetric)
                {
                    AdaptedMetric = "PosBackendAssemblyVersion";
                }
                else
                {
                    AdaptedMetric = metric;
                }
                // Unlike the other branches, the metrics query is always appended here, even when
                // the metric is empty, and the platform id comes before 'health'.
                string url = string.IsNullOrEmpty(platformId)
                      ? $"{baseUrl}/api/health?metrics={AdaptedMetric}"
                      : $"{baseUrl}/api/{platformId}/health?metrics={AdaptedMetric}";

                return url;
            }
            else if (baseUrl == external.ExternalUrlColorHubFrontend)
            {
                // The frontend version is requested as PosFrontendAssemblyVersion. Here the
                // platform id goes after /health, unlike the ColorHub backend, where it comes
                // before it.
                string adaptedMetric;
                if (metric == ColorHubFrontendVersionMetric)
                {
                    adaptedMetric = "PosFrontendAssemblyVersion";
                }
                else
                {
                    adaptedMetric = metric;
                }

                string url;
                if (string.IsNullOrEmpty(platformId))
                {
                    url = $"{baseUrl}/health?metrics={adaptedMetric}";
                }
                else
                {
                    url = $"{baseUrl}/health/{platformId}?metrics={adaptedMetric}";

                }
                return url;
            }
            else
            {
                // No configured URL matched, so the error is logged and thrown. The direct metric
                // and version-pair methods are not async, so the exception reaches their callers
                // synchronously; inside the assembly-compatibility helper it is caught instead.
                this.logger.ErrorFormat("Could not find concern URL for baseUrl '{0}', platformId '{1}', metric '{2}'", baseUrl, platformId, metric);
                throw new HealthCheckException("Unknown Concern URL");
            }

        }
        /// <summary>
        /// Builds the URL and then delegates. Because this overload is not async, an exception from
        /// GetRequestUri is thrown directly rather than stored in the returned task.
        /// </summary>
        private Task<MonitoringStatus> TryCatchFirstMetricAsync(HealthCheckParameters parameters, string baseUrl, string metric, CancellationToken ct = default)
        {

            return TryCatchFirstMetricAsync(parameters, GetRequestUri(baseUrl, metric), ct);

        }

        /// <summary>
        /// Any failure, including an empty response list, becomes an error status. Its metric is
        /// the request URI rather than a metric constant, because only the URI is known here.
        /// </summary>
        private async Task<MonitoringStatus> TryCatchFirstMetricAsync(HealthCheckParameters parameters, string requestUri, CancellationToken ct = default)
        {

            try
            {
                return await this.ExternalCheckCombinedFirstAsync(parameters, requestUri, ct);
            }
            catch (Exception ce)
            {
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(requestUri, parameters, ce);
            }

        }
        private async Task<MonitoringStatus> ExternalCheckCombinedFirstAsync(HealthCheckParameters parameters, string requestUri, CancellationToken ct = default)
        {
            // First() throws InvalidOperationException when the service returns an empty array or
            // JSON null. That exception is not wrapped here; the calling method catches it.
            return (await ExternalCheckCombinedAsync(parameters, requestUri, ct).ConfigureAwait(false)).First();

        }

        /// <summary>
        /// Fetches one health URL and parses the body as a JSON array of MonitoringStatus, whatever
        /// the HTTP status code; a JSON null body yields an empty list. The using block disposes
        /// the response after reading. Transport, read and parse failures are wrapped in a
        /// HealthCheckException whose message joins the incoming request URL and the requested URI.
        /// </summary>
        private async Task<List<MonitoringStatus>> ExternalCheckCombinedAsync(HealthCheckParameters parameters, string requestUri, CancellationToken ct = default)
        {
            try
            {
                using (var responseMessage = await httpClient.GetAsync(requestUri, ct).ConfigureAwait(false))
                {
                    string content = await responseMessage.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
                    IList<MonitoringStatus>? monitoringStates = JsonConvert.DeserializeObject<IList<MonitoringStatus>>(content);
                    List<MonitoringStatus> monitoringStates1 = (monitoringStates ?? new List<MonitoringStatus>()).ToList();
                    return monitoringStates1;

                }
            }
            catch (Exception ex)
            {
                throw new HealthCheckException(parameters.RequestUrl + " | " + requestUri, ex);
            }
        }

        /// <summary>
        /// Builds both URLs before any request is sent, so an unknown base URL throws to the caller
        /// without producing a status.
        /// </summary>
        private Task<MonitoringStatus> VersionsCompatibleAsync(HealthCheckParameters parameters, string metric, string version1BaseUri, string version1Metric, string version2BaseUri, string version2Metric, CancellationToken ct = default)
        {
            var requestUri1 = this.GetRequestUri(version1BaseUri, version1Metric);
            var requestUri2 = this.GetRequestUri(version2BaseUri, version2Metric);
            return VersionsCompatibleAsync(parameters, metric, requestUri1, requestUri2, ct);

        }

        /// <summary>
        /// Requests the two versions one after the other, so if the first request fails, the second
        /// URL is never requested. Unlike the assembly comparison, Value here is the bare boolean
        /// rather than a text summary.
        /// </summary>
        private async Task<MonitoringStatus> VersionsCompatibleAsync(HealthCheckParameters parameters, string metric, string requestUri1, string requestUri2, CancellationToken ct = default)
        {

            try
            {
                var monitoringStatusList1 = await this.ExternalCheckCombinedAsync(parameters, requestUri1, ct);
                // The cast throws when the reported Value is not a string, and First() throws on
                // an empty list; both end in the catch below.
                var version1 = (string)monitoringStatusList1.First().Value;

                var monitoringStatusList2 = await this.ExternalCheckCombinedAsync(parameters, requestUri2, ct);

                var version2 = (string)monitoringStatusList2.First().Value;

                var compatible = HealthCheckVersionComparer.AreMajorAndMinorCompatible(version1, version2);

                return new MonitoringStatus()
                {
                    Application = "Colibri.Startup.Main.Online",
                    Metric = metric,
                    MetricStatus = compatible ? MetricStatus.Ok : MetricStatus.Error,
                    RequestUrl = parameters.RequestUrl,
                    Value = compatible
                };

            }
            catch (Exception ce)
            {
                // The error status carries the compatibility metric name, whichever of the two
                // lookups failed.
                return HealthServiceColibriMain.CreateMonitoringStatusFromException(metric, parameters, ce);
            }

        }
    }
}
