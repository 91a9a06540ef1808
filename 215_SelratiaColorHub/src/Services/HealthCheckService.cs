/*
 * Answers health-check requests by mapping metric names to checks. The checks report the assembly
 * version, liveness, reachability of the platform settings service, the newest migration type
 * compiled in, database connectivity and the last applied database migration. GetHealth resolves a
 * semicolon-separated list of names through metricToFuncMap and runs the matching checks together.
 * GetHealthWithoutPlatform restricts the same request to the checks in
 * metricsWhichDontRequirePlatform and reports the rest as errors. Every check builds its result
 * through CreateMonitoringStatus or CreateErrorMonitoringStatus, which stamp the fixed application
 * name and the caller's request URI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.SettingsServer.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Logging;
using MetricStatus = Selratia.Framework.Abstractions.HealthChecks.MetricStatus;

namespace Selratia.ColorHub.Services;

public class HealthCheckService : IPosHealthCheckService
{
    private const string Application = "Selratia.POS.Backend";
    private const string PosBackendAssemblyVersionMetric = "PosBackendAssemblyVersion";
    private const string PosBackendAvailableMetric = "PosBackendAvailable";
    private const string PosPlatformSettingServiceAvailableMetric = "PosBackendPlatformSettingServiceAvailable";
    private const string PosBackendMigrationVersion = "PosBackendMigrationVersion";
    private const string PosBackendDbAvailableMetric = "PosBackendDbAvailable";
    private const string PosBackendDbMigrationVersionMetric = "PosBackendVersion";
    private readonly ISettingsServiceClient settingsServiceClient;
    private readonly IDbContextProvider<PosDbContext> contextProvider;
    private readonly ILogger<HealthCheckService> logger;
    /// <summary>
    /// These are the checks that need no platform. The database checks are left out, so only these
    /// four run when GetHealthWithoutPlatform gets no names.
    /// </summary>
    private readonly string[] metricsWhichDontRequirePlatform = new[] { PosBackendAssemblyVersionMetric, PosBackendAvailableMetric, PosPlatformSettingServiceAvailableMetric, PosBackendMigrationVersion };

    /// <summary>
    /// Each entry takes the service instance and the request URI, so the map can be built in a
    /// field initializer before the constructor runs.
    /// </summary>
    private readonly Dictionary<string, Func<HealthCheckService, string, Task<MonitoringStatus>>>
        metricToFuncMap = new()
        {
            { PosBackendAssemblyVersionMetric, (service, s) => service.GetPosVersion(s) },
            { PosBackendAvailableMetric, (service, s) => service.Available(s) },
            { PosPlatformSettingServiceAvailableMetric, async (service, s) => await service.PlatformSettingsServiceAvailable(s) },
            { PosBackendMigrationVersion, (service, s) => service.MigrationVersion(s) },
            { PosBackendDbAvailableMetric, (service, s) => service.DbAvailable(s) },
            { PosBackendDbMigrationVersionMetric, (service, s) => service.DbVersion(s) }
        };

    public HealthCheckService(
        IDbContextProvider<PosDbContext> contextProvider,
        ILogger<HealthCheckService> logger,
        ISettingsServiceClient settingsServiceClient)
    {
        this.contextProvider = contextProvider;
        this.logger = logger;
        this.settingsServiceClient = settingsServiceClient;
    }

    public async Task<MonitoringStatus[]> GetHealthWithoutPlatform(string metrics, string requestUri)
    {
        if (string.IsNullOrEmpty(metrics))
        {
            // An empty request stands for all four platform-free metrics, joined with ';' so that
            // GetHealth splits them back apart.
            return await GetHealth(string.Join(";", metricsWhichDontRequirePlatform), requestUri);
        }

        var result = new List<MonitoringStatus>();

        IList<string> incompatibleMetrics = new List<string>();
        IList<string> compatibleMetrics = new List<string>();
        // Names are matched exactly. An unknown or misspelled name lands in the incompatible list
        // and is reported as needing a platform, not skipped.
        foreach (var metric in metrics.Split(';'))
        {
            if (metricsWhichDontRequirePlatform.Contains(metric))
            {
                compatibleMetrics.Add(metric);
            }
            else
            {
                incompatibleMetrics.Add(metric);
            }
        }

        // If no requested name is compatible, GetHealth is not called, since an empty join would
        // evaluate every metric, including those needing a platform.
        if (compatibleMetrics.Count > 0)
        {
            result.AddRange(await GetHealth(string.Join(";", compatibleMetrics), requestUri));
        }

        // Error entries follow the evaluated ones. For example,
        // 'PosBackendAvailable;PosBackendDbAvailable' yields the availability result and then an
        // error for the database metric.
        foreach (var metricsRequiringPlatform in incompatibleMetrics)
        {
            result.Add(CreateErrorMonitoringStatus(metricsRequiringPlatform, "This metric requires a platform to be evaluated", requestUri));
        }

        return result.ToArray();
    }

    public async Task<MonitoringStatus[]> GetHealth(string metrics, string requestUri)
    {
        IEnumerable<Func<HealthCheckService, string, Task<MonitoringStatus>>?> funcToInvoke;
        // Null or empty selects all six checks, the database ones included.
        if (string.IsNullOrEmpty(metrics))
        {
            funcToInvoke = metricToFuncMap.Values;
        }
        else
        {
            // Names with no entry map to null and are filtered out below, so unknown names produce
            // no result here. A repeated name runs its check twice.
            funcToInvoke = metrics.Split(';').Select(metric =>
            {
                metricToFuncMap.TryGetValue(metric, out var func);
                return func;
            });
        }

        // The checks are started together and awaited with Task.WhenAll. Because the parallel
        // query is not ordered, results need not follow the requested order, and an exception
        // thrown by any check faults the whole call.
        var tasks = funcToInvoke.Where(f => f != null).AsParallel().Select(async func => await func!(this, requestUri)).ToArray();

        return await Task.WhenAll(tasks);
    }

    public Task<MonitoringStatus> Available(string requestUri)
    {
        return Task.FromResult(CreateMonitoringStatus(PosBackendAvailableMetric, requestUri, true));
    }

    public Task<MonitoringStatus> GetPosVersion(string requestUri)
    {
        // An empty version string is reported as an error rather than as an empty Ok value.
        var version = GetType().Assembly.GetVersionWithPreleaseLabel();
        if (!string.IsNullOrEmpty(version))
        {
            return Task.FromResult(CreateMonitoringStatus(PosBackendAssemblyVersionMetric, requestUri, version));
        }

        return Task.FromResult(CreateErrorMonitoringStatus(PosBackendAssemblyVersionMetric, "Could not load assembly version", requestUri));
    }

    public async Task<MonitoringStatus> PlatformSettingsServiceAvailable(string requestUri)
    {
        try
        {
            // A false answer and a thrown exception both yield an error status; only the exception
            // is logged and adds its message.
            if (await settingsServiceClient.HasAuthorizedConnection())
            {
                return CreateMonitoringStatus(PosPlatformSettingServiceAvailableMetric, requestUri, true);
            }
            return CreateErrorMonitoringStatus(PosPlatformSettingServiceAvailableMetric, "Can not connect to Platform-Settings-Service", requestUri);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Could not connect to platform settings service.");
            return CreateErrorMonitoringStatus(PosPlatformSettingServiceAvailableMetric, "Can not connect to Platform-Settings-Service : " + exception.Message, requestUri);
        }
    }

    public Task<MonitoringStatus> MigrationVersion(string requestUri)
    {
        Type migrationType = typeof(Migration);

        // Concrete subclasses of Migration in the assembly of the DbContext are matched. The name
        // that sorts last in ordinal-insensitive order is reported, or "" if there is none.
        string migration = typeof(PosDbContext).Assembly.DefinedTypes
                .Where(t => !t.IsAbstract && migrationType.IsAssignableFrom(t))
                .Select(i => i.Name)
                .OrderBy(i => i)
                .Select(i => i)
                .ToArray()
            .LastOrDefault() ?? "";

        // The name is reported with Ok status even when empty, so an assembly without migrations
        // does not show as an error.
        return Task.FromResult(CreateMonitoringStatus(PosBackendMigrationVersion, requestUri, migration));
    }

    public async Task<MonitoringStatus> DbVersion(string requestUri)
    {
        var database = contextProvider.GetDbContext();

        // The last applied migration id is reported as it stands. With none applied, the Ok status
        // carries a null value.
        var migration = (await database.Database.GetAppliedMigrationsAsync())
            .LastOrDefault();

        return CreateMonitoringStatus(PosBackendDbMigrationVersionMetric, requestUri, migration);
    }

    public async Task<MonitoringStatus> DbAvailable(string requestUri)
    {
        var database = contextProvider.GetDbContext();

        // The stopwatch brackets only the connection attempt, so RoundTripTime is the duration of
        // CanConnectAsync in milliseconds.
        var stopWatch = new Stopwatch();
        {
            stopWatch.Start();
            var canConnect = await database.Database.CanConnectAsync();
            stopWatch.Stop();

            var info = new DatabaseAvailableInfo
            {
                CanConnect = canConnect,
                RoundTripTime = stopWatch.ElapsedMilliseconds
            };

            // On failure the timing is dropped and only the error text is reported.
            return info.CanConnect
                ? CreateMonitoringStatus(PosBackendDbAvailableMetric, requestUri, info)
                : CreateErrorMonitoringStatus(PosBackendDbAvailableMetric, "Can not connect to database", requestUri);
        }
    }

    /// <summary>
    /// Error results carry a null Value, while CreateMonitoringStatus leaves Error empty, so
    /// consumers can tell them apart by MetricStatus.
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

    /// <summary>
    /// Holds the value for the database metric, pairing the connection result with its timing.
    /// </summary>
    private class DatabaseAvailableInfo
    {
        public bool CanConnect { get; set; }
        public long RoundTripTime { get; set; }
    }
}
