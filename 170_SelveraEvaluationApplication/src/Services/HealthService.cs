/*
 * Answers a health request by running named checks and returning one MonitoringStatus per check.
 * GetHealthAsync looks the requested metric names up in the static MetricToFuncMap, whose
 * delegates take the service instance so the map can be shared by every instance. It then runs the
 * chosen checks one after another. Most checks wrap their work in try/catch and turn any failure
 * into an error status, so one broken dependency does not abort the whole report. Every status is
 * built by the two factory helpers at the end, which stamp it with the shared Application name and
 * the request URL.
 */
using System.Diagnostics;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.SettingsServer.Client;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Domain.Interfaces.Providers;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Provides health information about core elements of the application.
/// </summary>
public class HealthService(IEvaluationDatabaseProvider databaseProvider, IColibriPlatformProvider platformProvider, ISettingsServiceClient settingsServiceClient) : IHealthService
{
    private readonly IEvaluationDatabaseProvider databaseProvider = databaseProvider;
    private readonly IColibriPlatformProvider platformProvider = platformProvider;
    private readonly ISettingsServiceClient settingsServiceClient = settingsServiceClient;

    /// <summary>
    /// Written into the Application field of every status this service returns.
    /// </summary>
    private const string Application = "Selvera.Evaluation.Application";
    /// <summary>
    /// These names are both the keys a caller must send and the Metric value of the resulting
    /// status; lookup uses the dictionary's default comparer, so names are case-sensitive.
    /// </summary>
    private const string EvalBackendAvailableMetric = "EvalBackendAvailable";
    private const string EvalBackendAssemblyVersionMetric = "EvalBackendAssemblyVersion";
    private const string EvalBackendSettingServiceAvailableMetric = "EvalBackendSettingServiceAvailable";
    private const string EvalBackendDbAvailableMetric = "EvalBackendDbAvailable";
    private const string EvalBackendMigrationVersion = "EvalBackendMigrationVersion";
    private const string EvalBackendDatabaseVersion = "EvalBackendDbVersion";
    private const string EvalBackendPerformanceMetric = "EvalBackendPerformance";

    // Dictionary mapping metric names to their corresponding methods
    private static readonly Dictionary<string, Func<HealthService, string, Task<MonitoringStatus>>> MetricToFuncMap = new()
    {
        [EvalBackendAvailableMetric] = (service, s) => Task.FromResult(service.GetEvalBackendAvailable(s)),
        [EvalBackendAssemblyVersionMetric] = (service, s) => Task.FromResult(service.GetEvalBackendAssemblyVersion(s)),
        [EvalBackendSettingServiceAvailableMetric] = (service, s) => service.GetEvalBackendSettingServiceAvailable(s),
        [EvalBackendDbAvailableMetric] = (service, s) => service.GetEvalBackendDbAvailable(s),
        [EvalBackendDatabaseVersion] = (service, s) => service.GetEvalBackendDatabaseVersion(s),
        [EvalBackendMigrationVersion] = (service, s) => Task.FromResult(service.GetEvalBackendMigrationVersion(s)),
        [EvalBackendPerformanceMetric] = (service, s) => Task.FromResult(GetEvalBackendPerformance(s))
    };

    /// <summary>
    /// Check the health of the application based on the given metrics. If no metrics are given, all metrics are checked.
    /// </summary>
    /// <param name="metrics">
    /// Metrics to check.
    /// </param>
    /// <param name="requestUri">
    /// Request URL.
    /// </param>
    /// <returns>
    /// Health status of the application based on the given metrics.
    /// </returns>
    public async Task<MonitoringStatus[]> GetHealthAsync(string metrics, string requestUri)
    {
        // An empty or null selection runs every check in the map's enumeration order. Otherwise
        // names are split on ';', unknown or empty names map to null, and OfType drops those
        // nulls. Duplicates are kept, so "EvalBackendDbAvailable;Foo;;EvalBackendDbAvailable" runs
        // the database check twice and ignores "Foo".
        var funcs = string.IsNullOrEmpty(metrics) ? MetricToFuncMap.Values :
            metrics.Split(';').Select(metric => MetricToFuncMap.GetValueOrDefault(metric)).OfType<Func<HealthService, string, Task<MonitoringStatus>>>();

        var statuses = new List<MonitoringStatus>();

        // Checks are awaited one at a time, so results keep the requested order, checks never
        // overlap, and the total time is the sum of all checks.
        foreach (var func in funcs)
            statuses.Add(await func(this, requestUri));

        return statuses.ToArray();
    }

    private static MonitoringStatus GetEvalBackendPerformance(string requestUri)
    {
        try
        {
            using var process = Process.GetCurrentProcess();

            // Uptime compares the process start, converted to UTC, with UtcNow. Working set bytes
            // are divided by 1024 twice with integer truncation, so 157,286,400 bytes reports as
            // 150 MB.
            var data = new PerformanceMetrics(DateTime.UtcNow - process.StartTime.ToUniversalTime(), process.WorkingSet64 / 1024 / 1024, ThreadPool.ThreadCount);

            return CreateOkMonitoringStatus(EvalBackendPerformanceMetric, requestUri, data);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendPerformanceMetric, ex.Message, requestUri);
        }
    }
    private async Task<MonitoringStatus> GetEvalBackendDbAvailable(string requestUri)
    {
        try
        {
            // The connect time appears only in the error message; a successful check reports just
            // true.
            var (isAvailable, connectTimeInMs) = await databaseProvider.CheckDbAvailableAsync();

            return isAvailable ? CreateOkMonitoringStatus(EvalBackendDbAvailableMetric, requestUri, true)
                : CreateErrorMonitoringStatus(EvalBackendDbAvailableMetric, $"Cannot connect to database. Connect time: {connectTimeInMs} ms", requestUri);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendDbAvailableMetric, ex.Message, requestUri);
        }
    }

    private MonitoringStatus GetEvalBackendMigrationVersion(string requestUri)
    {
        try
        {
            var migrations = databaseProvider.GetAssemblyMigrations();

            // The status value is the last name in the list the provider returns; an empty list is
            // reported as an error, not as a missing value.
            return migrations.Any() ? CreateOkMonitoringStatus(EvalBackendMigrationVersion, requestUri, migrations.Last())
                : CreateErrorMonitoringStatus(EvalBackendMigrationVersion, "No migrations defined.", requestUri);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendMigrationVersion, ex.Message, requestUri);
        }
    }

    private async Task<MonitoringStatus> GetEvalBackendSettingServiceAvailable(string requestUri)
    {
        try
        {
            var platform = platformProvider.GetPlatformId();

            // A missing platform id is reported as an error before the settings service is
            // contacted at all.
            if (string.IsNullOrEmpty(platform))
                return CreateErrorMonitoringStatus(EvalBackendSettingServiceAvailableMetric, "The platformId on the SettingService is set to null/empty", requestUri);

            var (isAvailable, error) = await CheckSettingServiceAvailable(platform);

            // An empty error means the calls completed, so the status is Ok even when isAvailable
            // is false, for example when there is no authorized connection or no settings were
            // found.
            return string.IsNullOrEmpty(error) ? CreateOkMonitoringStatus(EvalBackendSettingServiceAvailableMetric, requestUri, isAvailable)
                : CreateErrorMonitoringStatus(EvalBackendSettingServiceAvailableMetric, error, requestUri);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendSettingServiceAvailableMetric, ex.Message, requestUri);
        }
    }

    private async Task<MonitoringStatus> GetEvalBackendDatabaseVersion(string requestUri)
    {
        try
        {
            // CancellationToken.None is passed because GetHealthAsync receives no token to
            // forward.
            var migrations = await databaseProvider.GetAppliedMigrationHistoryAsync(CancellationToken.None);

            return migrations.Any() ? CreateOkMonitoringStatus(EvalBackendDatabaseVersion, requestUri, migrations.Last())
                : CreateErrorMonitoringStatus(EvalBackendDatabaseVersion, "No migrations applied.", requestUri);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendDatabaseVersion, ex.Message, requestUri);
        }
    }

    private MonitoringStatus GetEvalBackendAvailable(string requestUri)
    {
        // Always Ok with true, because reaching this code already shows the backend is running.
        return CreateOkMonitoringStatus(EvalBackendAvailableMetric, requestUri, true);
    }

    private MonitoringStatus GetEvalBackendAssemblyVersion(string requestUri)
    {
        try
        {
            // Reads the version of the assembly that contains HealthService, including its
            // prerelease label.
            var version = GetType().Assembly.GetVersionWithPreleaseLabel();

            return string.IsNullOrEmpty(version) ? CreateErrorMonitoringStatus(EvalBackendAssemblyVersionMetric, "Could not load assembly version", requestUri) :
        CreateOkMonitoringStatus(EvalBackendAssemblyVersionMetric, requestUri, version);
        }
        catch (Exception ex)
        {
            return CreateErrorMonitoringStatus(EvalBackendAssemblyVersionMetric, ex.Message, requestUri);
        }
    }

    private async Task<(bool isAvailable, string error)> CheckSettingServiceAvailable(string platform)
    {
        try
        {
            // Both calls run in sequence; a settings result that is not null counts as the setting
            // being present.
            var hasConnection = await settingsServiceClient.HasAuthorizedConnection();
            var hasSetting = await settingsServiceClient.GetSettings(platform, true) != null;

            return (hasConnection && hasSetting, "");
        }
        catch (Exception ex)
        {
            // The exception message becomes the error text, which the caller uses to choose an
            // error status; an empty string signals success.
            return (false, ex.Message);
        }
    }

    private static MonitoringStatus CreateOkMonitoringStatus(string metric, string requestUri, object value)
    {
        // Error is set to an empty string rather than left unset, so Ok statuses always carry a
        // non-null error field.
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

    private static MonitoringStatus CreateErrorMonitoringStatus(string metric, string error, string requestUri)
    {
        // Value is not set here, so error statuses carry only the error text.
        return new MonitoringStatus
        {
            Application = Application,
            Metric = metric,
            MetricStatus = MetricStatus.Error,
            Error = error,
            RequestUrl = requestUri
        };
    }

    /// <summary>
    /// Sent as the Value of the performance metric, with memory in whole megabytes and the thread
    /// pool's current thread count.
    /// </summary>
    private record PerformanceMetrics(TimeSpan Uptime, long WorkingSetMemoryMB, int ActiveThreads);
}
