/*
 * Answers health requests with one MonitoringStatus per metric. The metrics are the frontend
 * assembly version, which needs no platform, and backend availability, which reads the backend URL
 * for a platform from the settings server and pings it. A dictionary maps metric names to async
 * delegates taking the service, request URI and platform, and the three-argument GetHealth runs
 * them by blocking on their results. The two-argument GetHealth evaluates only
 * platform-independent metrics through that overload and turns every other requested name into an
 * Error status.
 */
using Selratia.Framework.Extensions;
using System.Reflection;

namespace Selratia.BrandAndDesign.Frontend.Service;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.SettingsServer.Client;

public class HealthService
{
    private readonly ISettingsServiceClient settingsServiceClient;
    /// <summary>
    /// Created per service instance; with the scoped registration, each scope gets its own client.
    /// </summary>
    private readonly HttpClient httpClient = new HttpClient();
    private const string Application = "Selratia.BrandAndDesign.Frontend";
    private const string BdFrontendVersionMetric = "BdFrontendVersion";
    private const string BdBackendAvailableMetric = "BdBackendAvailable";
    /// <summary>
    /// Only names listed here are evaluated by the platform-less GetHealth; any other name there
    /// becomes an error status.
    /// </summary>
    private static readonly string[] MetricsWhichDontRequirePlatform = [BdFrontendVersionMetric];
    /// <summary>
    /// Joins the names with ';'; with the single entry this yields just "BdFrontendVersion".
    /// </summary>
    private static string MetricsWhichDontRequirePlatformString => MetricsWhichDontRequirePlatform.Aggregate((c, n) => c + ";" + n);

    /// <summary>
    /// Keys are matched with the default case-sensitive comparer against the tokens split from the
    /// metrics string.
    /// </summary>
    private readonly Dictionary<string, Func<HealthService, string, string, Task<MonitoringStatus>>> metricToFuncMap = new Dictionary<string, Func<HealthService, string, string, Task<MonitoringStatus>>>
    {
        {
            BdBackendAvailableMetric, async (service,requestUri,platform) =>
            {
                var status= await Task.Run(() => service.IsBackendReachableStatus(requestUri,platform));
                return status;
            }
        },{   BdFrontendVersionMetric, async (service,requestUri,_) =>
        {
            var status= await Task.Run(() => service.GetAssemblyVersion(requestUri));
            return status;
        }}
    };

    public HealthService(ISettingsServiceClient settingsServiceClient)
    {
        this.settingsServiceClient = settingsServiceClient;
    }

    /// <summary>
    /// An empty or null metrics string falls back to all platform-independent metrics. Example:
    /// "BdFrontendVersion;BdBackendAvailable" gives the version status first, then an error status
    /// for BdBackendAvailable.
    /// </summary>
    public IList<MonitoringStatus> GetHealth(string metrics, string requestUri)
    {
        if (string.IsNullOrEmpty(metrics))
        {
            return GetHealth(MetricsWhichDontRequirePlatformString, requestUri, "");
        }

        var platformMetricStatusList = new List<MonitoringStatus>();
        var nonPlatformMetrics = new List<string>();
         IList<string> platformIndependentMetricsList = new List<string>();
        // Split keeps empty tokens, so "a;;b" yields an empty name, which, like any unknown name,
        // gets the "requires a platform" error.
        foreach (var singleMetric in metrics.Split(';'))
        {
            if (MetricsWhichDontRequirePlatform.Contains(singleMetric))
            {
                platformIndependentMetricsList.Add(singleMetric);
                continue;
            }

            nonPlatformMetrics.Add(singleMetric);
        }

        if (platformIndependentMetricsList.Count > 0)
        {
            // The matching names are rejoined with ';' and evaluated with an empty platform, which
            // the version delegate ignores.
            platformMetricStatusList.AddRange(GetHealth(platformIndependentMetricsList.Aggregate((c,n) => c+";"+n), requestUri,""));
        }
        foreach (var singleMetric in nonPlatformMetrics)
        {
            platformMetricStatusList.Add(CreateErrorMonitoringStatus(singleMetric,"This metric requires a platform to be evaluated",requestUri));
        }
        return platformMetricStatusList.ToArray();
    }

    /// <summary>
    /// With empty metrics every mapped metric runs, backend included, even with an empty platform.
    /// Otherwise unknown names produce null and are dropped by OfType, so the result can hold fewer
    /// entries than were requested.
    /// </summary>
    public MonitoringStatus[] GetHealth(string metrics, string requestUri, string platform)
    {
        if (string.IsNullOrEmpty(metrics))
        {
            // Task.FromResult wraps the delegate's task, so the double .Result blocks until that
            // inner task completes.
            return metricToFuncMap.Values.Select(func =>
                Task.FromResult(func(this, requestUri, platform)).Result.Result).ToArray()!;
        }

        return metrics.Split(';').Select(metric =>
        {
            metricToFuncMap.TryGetValue(metric, out var statusFunc);
            return statusFunc?.Invoke(this, requestUri, platform).Result;
        }).OfType<MonitoringStatus>().ToArray();
    }

    /// <summary>
    /// Reads the version with prerelease label from this assembly. An empty result or any exception
    /// becomes an Error status with a fixed message.
    /// </summary>
    private MonitoringStatus GetAssemblyVersion(string requestUri)
    {
        try
        {
            var assembly = typeof(HealthService).Assembly;
            var result = assembly.GetVersionWithPreleaseLabel();
            return string.IsNullOrEmpty(result)
                ? CreateErrorMonitoringStatus(BdFrontendVersionMetric, "Could not load assembly version", requestUri)
                : CreateMonitoringStatus(BdFrontendVersionMetric, requestUri, result);
        }
        catch (Exception)
        {
            return CreateErrorMonitoringStatus(BdFrontendVersionMetric, "Assembly could not be loaded", requestUri);
        }
    }

    private async Task<MonitoringStatus> IsBackendReachableStatus(string requestUri,string platform)
    {
        try
        {
            // The backend URL is looked up per platform; an exception thrown here ends in the
            // catch with its message as the error.
            var bdBackendUrl = await settingsServiceClient.GetSetting(platform, "BrandAndDesignBackendUrl", true);
            var url = bdBackendUrl.Value;
            // One 10-second token covers the request and the body read, so a slow backend ends in
            // cancellation and an Error status.
            using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10));
            var finalUrl = url + "/api/v1/ping";
            using var response = await httpClient.GetAsync(finalUrl, cts.Token);
            using var reader = new System.IO.StreamReader(await response.Content.ReadAsStreamAsync(cts.Token));
            var result =  await reader.ReadToEndAsync(cts.Token);
            // Any received response yields Ok, and Value is true only when the body is exactly
            // "ping". A non-success HTTP response therefore gives Ok with false.
            return CreateMonitoringStatus(BdBackendAvailableMetric, requestUri, result=="ping");
        }
        catch (Exception e)
        {
            return CreateErrorMonitoringStatus(BdBackendAvailableMetric, e.Message, requestUri);
        }
    }

    /// <summary>
    /// Error is empty, and Value is stored as given: a string for the version or a bool for the
    /// ping.
    /// </summary>
    private MonitoringStatus CreateMonitoringStatus(string metric, string requestUri, object value)
    {
        const MetricStatus defaultStatus = MetricStatus.Ok;
        return new MonitoringStatus
        {
            Application = Application,
            Metric = metric,
            MetricStatus = defaultStatus,
            Error = string.Empty,
            RequestUrl = requestUri,
            Value = value
        };
    }

    /// <summary>
    /// Value stays null unless a caller supplies one.
    /// </summary>
    private MonitoringStatus CreateErrorMonitoringStatus(string metric, string error, string requestUri,
        object value = null)
    {
        const MetricStatus errorStatus = MetricStatus.Error;
        return new MonitoringStatus
        {
            Application = Application,
            Metric = metric,
            MetricStatus = errorStatus,
            Error = error,
            RequestUrl = requestUri,
            Value = value
        };
    }
}
