/*
 * Evaluates named health metrics and wraps each outcome in a MonitoringStatus tagged with the
 * application name, metric and request URL. A dictionary maps metric names to check functions. The
 * three-argument GetHealth looks up each name and blocks on its task. The two-argument overload
 * forwards only the platform-free metrics to it and returns error statuses for the rest. Check
 * failures become Error statuses carrying the exception message.
 */
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.SettingsServer.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Produce.ProductionAssessment.Frontend.Service;

public class HealthService
{
    /// <summary>
    /// The two-argument GetHealth uses this list both as its default set and to sort requested
    /// names.
    /// </summary>
    private static readonly string[] MetricsWhichDoNotRequirePlatform = ["SettingsServiceAvailable", "PAFrontendVersion"];
    private readonly ISettingsServiceClient settingsServiceClient;

    private const string Application = "Selratia.Produce.ProductionAssessment.Frontend";

    private const string PAFrontendVersionMetric = "PAFrontendVersion";
    private const string PABackendAvailableMetric = "PABackendAvailable";
    private const string SettingsServiceAvailableMetric = "SettingsServiceAvailable";

    /// <summary>
    /// Joined with semicolons into "SettingsServiceAvailable;PAFrontendVersion", the same format
    /// callers pass in.
    /// </summary>
    private static string MetricsWhichDoNotRequirePlatformString => MetricsWhichDoNotRequirePlatform.Aggregate((c, n) => c + ";" + n);
    private readonly HttpClient httpClient = new();

    /// <summary>
    /// Field initializers cannot use this, so each check receives the service instance as its first
    /// argument, followed by the request URL and platform.
    /// </summary>
    private readonly Dictionary<string, Func<HealthService, string, string, Task<MonitoringStatus>>> metricToFuncMap =
        new()
        {
            { PAFrontendVersionMetric, async (_, requestUri, _) => await Task.Run(() => GetAssemblyVersion(requestUri)) },
            { PABackendAvailableMetric, async (service, requestUri, platform) => await Task.Run(() => service.IsBackendReachableStatus(requestUri, platform)) },
            { SettingsServiceAvailableMetric, async (service, requestUri, _) => await Task.Run(() => service.IsSettingsServiceAvailableAsync(requestUri)) },
        };

    public HealthService(ISettingsServiceClient settingsServiceClient)
    {
        this.settingsServiceClient = settingsServiceClient;
    }

    /// <summary>
    /// Returns the monitoring status
    /// </summary>
    /// <param name="metrics">
    /// Combination of metrics to get for example
    /// <code>PAFrontendVersion;PABackendAvailable</code>
    /// </param>
    public IList<MonitoringStatus> GetHealth(string metrics, string requestUri)
    {
        // An empty list falls back to the platform-free metrics, evaluated with an empty platform.
        if (string.IsNullOrEmpty(metrics))
        {
            return GetHealth(MetricsWhichDoNotRequirePlatformString, requestUri, "");
        }
        var result = new List<MonitoringStatus>();
        var metricWithPlatform = new List<string>();
        var metricWithoutPlatform = new List<string>();
        // Any name outside the platform-free list lands in metricWithPlatform, including unknown
        // names and the empty piece left by a trailing semicolon. For example,
        // "PAFrontendVersion;PABackendAvailable" evaluates the version and reports
        // PABackendAvailable as an error.
        foreach (var m in metrics.Split(';'))
        {
            if (MetricsWhichDoNotRequirePlatform.Contains(m))
            {
                metricWithoutPlatform.Add(m);
            }
            else
            {
                metricWithPlatform.Add(m);
            }
        }

        // Aggregate throws on an empty list, hence the guard. The names are rejoined so the
        // three-argument overload can split them again.
        if (metricWithoutPlatform.Count > 0)
        {
            result.AddRange(GetHealth(metricWithoutPlatform.Aggregate((c, n) => c + ";" + n), requestUri, ""));
        }

        // These error statuses come after the evaluated results, one for each unevaluated name, in
        // request order.
        result.AddRange(metricWithPlatform.Select(metric => CreateErrorMonitoringStatus(metric, "This metric requires a platform to be evaluated", requestUri)));

        return result.ToArray();
    }
    
    /// <summary>
    /// Returns the monitoring status
    /// </summary>
    /// <param name="metrics">
    /// Combination of metrics to get for example
    /// <code>PAFrontendVersion;PABackendAvailable</code>
    /// </param>
    /// <param name="platform">For which platform the value has to be get for the metric
    /// <![CDATA[PABackendAvailable requires the platform to check if the backend is reachable for this platform]]>
    /// </param>
    public MonitoringStatus[] GetHealth(string metrics, string requestUri, string platform)
    {
        if (string.IsNullOrEmpty(metrics))
        {
            // With no names, each dictionary entry runs in turn, blocking until its check
            // completes.
            return metricToFuncMap.Values.Select(func => Task.FromResult(func(this, requestUri, platform)).Result.Result).ToArray();
        }

        var result = new List<MonitoringStatus>();
        foreach (var m in metrics.Split(';'))
        {
            // Unknown names are skipped without a status, and a name given twice is evaluated
            // twice.
            if (metricToFuncMap.TryGetValue(m, out var func))
            {
                result.Add(func(this, requestUri, platform).Result);
            }
        }

        return result.ToArray();
    }

    private static MonitoringStatus GetAssemblyVersion(string requestUri)
    {
        // An empty or null version string is reported as an error rather than as an Ok status with
        // no value.
        var versionWithPreleaseLabel = typeof(HealthService).Assembly.GetVersionWithPreleaseLabel();
        if (!string.IsNullOrEmpty(versionWithPreleaseLabel))
        {
            return CreateMonitoringStatus(PAFrontendVersionMetric, requestUri, versionWithPreleaseLabel);
        }

        return CreateErrorMonitoringStatus(PAFrontendVersionMetric, "Assembly could not be loaded", requestUri);
    }

    private async Task<MonitoringStatus> IsBackendReachableStatus(string requestUri, string platform)
    {
        try
        {
            // The backend base URL is a per-platform setting fetched from the settings service; a
            // failure here also ends in the catch below.
            var preferencesDbUri = (await settingsServiceClient.GetSetting(platform, "PlatformServicesBackendUrl", true)).Value;
            // One ten-second token covers both sending the request and reading the body.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            var s = preferencesDbUri + "/api/v1/ping";
            // A non-success HTTP status does not throw here; its body is compared like any other.
            using var response = await httpClient.GetAsync(s, cts.Token).ConfigureAwait(false);
            var stream = await response.Content.ReadAsStreamAsync(cts.Token).ConfigureAwait(false);
            using var read = new StreamReader(stream);

            var result = await read.ReadToEndAsync(cts.Token);
            // The value is true only for a body of exactly "ping", so a reply of ping followed by
            // a newline gives false, still under an Ok status.
            return CreateMonitoringStatus(PABackendAvailableMetric, requestUri, result == "ping");
        }
        catch (Exception e)
        {
            // Timeouts, connection failures and settings errors all become an Error status with
            // the exception message.
            return CreateErrorMonitoringStatus(PABackendAvailableMetric, e.Message, requestUri);
        }
    }

    private async Task<MonitoringStatus> IsSettingsServiceAvailableAsync(string requestUri)
    {
        try
        {
            var result = await settingsServiceClient.HasAuthorizedConnection();
            return CreateMonitoringStatus(SettingsServiceAvailableMetric, requestUri, result);
        }
        catch (Exception e)
        {
            return CreateErrorMonitoringStatus(SettingsServiceAvailableMetric, e.Message, requestUri);
        }
    }

    /// <summary>
    /// MetricStatus is always Ok and Error is always empty here, so whether a check passed lives
    /// only in Value.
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

    private static MonitoringStatus CreateErrorMonitoringStatus(string metric, string error, string requestUri, object? value = null)
    {
        return new MonitoringStatus
        {
            Application = Application,
            Metric = metric,
            MetricStatus = MetricStatus.Error,
            Error = error,
            RequestUrl = requestUri,
            Value = value
        };
    }
}
