using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using System.Diagnostics;
using MetricStatus = Selratia.Framework.Abstractions.HealthChecks.MetricStatus;
using MonitoringStatus = Selratia.Framework.Abstractions.HealthChecks.MonitoringStatus;

namespace Selratia.Services.Legacy.HealthCheck;

public class HealthServiceWebApi : IHealthService
{
    private readonly IColibriStatusPoco colibriStatus;
    private readonly IColibriLoggerSingleton colibriLogger;
    private readonly IHealthServiceColibriConcerns healthServiceColibriConcerns;

    private const string Application = "Colibri.Startup.WebApiDbAccess";

    private const string DbCorrectVersionMetric = "DbCorrectVersion";
    private const string DbAvailableMetric = "DbAvailable";
    private const string DbRoundtripMetric = "DbRoundtrip";

    private readonly Dictionary<string, Func<HealthServiceWebApi, IHealthServiceColibriConcerns, HealthCheckParameters, Task<MonitoringStatus>>> metrics = new() {
        {DbCorrectVersionMetric, (service, _, parameters) => service.DbCorrectVersionCheckAsync(parameters)}, 
        {DbAvailableMetric, (service, _, parameters) => service.DbAvailableCheckAsync(parameters)}, 
        {DbRoundtripMetric, (service, _, parameters) => service.DbRoundtripCheckAsync(parameters)}, 
        {"ColorHubBackendAssemblyVersion", (_, concernService, parameters) => concernService.GetColorHubBackendAssemblyVersionAsync(parameters)}, 
        {"ColorHubBackendVersion", (_, concernService, parameters) => concernService.GetColorHubBackendDbVersionAsync(parameters)}, 
        {"ColorHubFrontendVersion", (_, concernService, parameters) => concernService.GetColorHubFrontendVersionAsync(parameters)}, 
        {"ColorHubFrontendBackendCompatible", (_, concernService, parameters) => concernService.GetColorHubBackendFrontendCompatibleAsync(parameters)}, 
        {"ColorHubAndColibriCompatible", (_, concernService, parameters) => concernService.GetColorHubAndColibriCompatibleAsync(parameters)}, 
        {"BdBackendAssemblyVersion", (_, concernService, parameters) => concernService.GetBdBackendAssemblyVersionAsync(parameters)}, 
        {"BdBackendDbVersion", (_, concernService, parameters) => concernService.GetBdBackendDbVersionAsync(parameters)}, 
        {"BdFrontendVersion", (_, concernService, parameters) => concernService.GetBdFrontendVersionAsync(parameters)}, 
        {"BdFrontendBackendCompatible", (_, concernService, parameters) => concernService.GetBdBackendFrontendCompatibleAsync(parameters)}, 
        {"BdAndColibriCompatible", (_, concernService, parameters) => concernService.GetBdAndColibriCompatibleAsync(parameters)}, 
        {"PAFrontendVersion", (_, concernService, parameters) => concernService.GetProduceProductionAssessmentFrontendVersionAsync(parameters)}, 
        {"EvalFrontendVersion", (_, concernService, parameters) => concernService.GetEvaluationFrontendVersionAsync(parameters)}, 
        {"EvalBackendAssemblyVersion", (_, concernService, parameters) => concernService.GetEvaluationBackendAssemblyVersionAsync(parameters)}, 
        {"EvalBackendAndColibriCompatible", (_, concernService, parameters) => concernService.GetEvaluationBackendAndColibriCompatibleAsync(parameters)}, 
        {"PlatformServiceBackendAssemblyVersion", (_, concernService, parameters) => concernService.GetPlatformServiceBackendAssemblyVersionAsync(parameters)}, 
        {"PlatformServiceBackendCompatible", (_, concernService, parameters) => concernService.GetPlatformServiceBackendCompatibleAsync(parameters)}, 
        {"PlatformServiceBackendAvailable", (_, concernService, parameters) => concernService.GetPlatformServiceBackendAvailableAsync(parameters)}, 
        {"PlatformServiceBackendAccessAuthorized", (_, concernService, parameters) => concernService.GetPlatformServiceBackendAccessAuthorizedAsync(parameters)}, 
    };

    public HealthServiceWebApi(IColibriStatusPoco colibriStatus, IColibriLoggerSingleton colibriLogger, IHealthServiceColibriConcerns healthServiceColibriConcerns)
    {
        this.colibriStatus = colibriStatus;
        this.colibriLogger = colibriLogger;
        this.healthServiceColibriConcerns = healthServiceColibriConcerns;
    }

    public async Task<IList<MonitoringStatus>> CheckAllAsync(HealthCheckParameters parameters)
    {
        try
        {
            List<Task<MonitoringStatus>> statusTasks = [];
            foreach (var checker in metrics.Values)
            {
                statusTasks.Add(checker(this, healthServiceColibriConcerns, parameters));
            }

            var statuses = (await Task.WhenAll(statusTasks)).ToList();
            LogErrors(statuses);

            return statuses;
        }
        catch (Exception e)
        {
            colibriLogger.Error("Check all failed.", e);

            return [ CreateMonitoringStatusFromError("", parameters, "Exception")];
        }
    }

    public async Task<MonitoringStatus> CheckAsync(string metric, HealthCheckParameters parameters)
    {
        try
        {
            MonitoringStatus status;
            if (!metrics.TryGetValue(metric, out var metricChecker) || metricChecker == null)
            {
                status = await Task.Run(() => new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Application = Application,
                    Error = "Can't find specified metric",
                    Metric = metric,
                    MetricStatus = MetricStatus.Error
                }).ConfigureAwait(false);
            }
            else
            {
                status = await metricChecker(this, healthServiceColibriConcerns, parameters).ConfigureAwait(false);
            }

            LogErrors(status);

            return status;
        }
        catch (Exception e)
        {
            colibriLogger.Error("Check single failed.", e);

            return CreateMonitoringStatusFromError("", parameters, "Exception");
        }
    }

    public async Task<MonitoringStatus> DbCorrectVersionCheckAsync(HealthCheckParameters parameters, CancellationToken cancellationToken = default)
    {
        try
        {
            await colibriStatus.AssureInitializationAsync(cancellationToken);
            var dbVersionInfo = colibriStatus.DbVersion;
            var dbVersionString = dbVersionInfo.ToString();

            if (dbVersionInfo.IsSchemaVersionCorrect)
            {
                return new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = DbCorrectVersionMetric,
                    Value = dbVersionString,
                    MetricStatus = MetricStatus.Ok,
                    Application = Application
                };
            }
            return CreateMonitoringStatusFromError(DbCorrectVersionMetric, parameters, dbVersionString);
        }
        catch (Exception e)
        {
            return CreateMonitoringStatusFromException(DbCorrectVersionMetric, parameters, e);
        }
    }

    public async Task<MonitoringStatus> DbAvailableCheckAsync(HealthCheckParameters parameters, CancellationToken cancellationToken = default)
    {
        try
        {
            var assuredInitialization = await colibriStatus.AssureInitializationAsync(cancellationToken);

            return new MonitoringStatus
            {
                RequestUrl = parameters.RequestUrl,
                Metric = DbAvailableMetric,
                MetricStatus = assuredInitialization ? MetricStatus.Ok : MetricStatus.Error,
                Application = Application
            };
        }
        catch (Exception e)
        {
            return CreateMonitoringStatusFromException(DbAvailableMetric, parameters, e);
        }
    }

    public async Task<MonitoringStatus> DbRoundtripCheckAsync(HealthCheckParameters parameters, CancellationToken cancellationToken = default)
    {
        try
        {
            var sw = new Stopwatch();

            sw.Start();

            await colibriStatus.AssureInitializationAsync(cancellationToken);

            sw.Stop();

            return new MonitoringStatus
            {
                RequestUrl = parameters.RequestUrl,
                Metric = DbRoundtripMetric,
                MetricStatus = MetricStatus.Ok,
                Value = sw.ElapsedMilliseconds,
                Application = Application
            };
        }
        catch (Exception e)
        {
            return CreateMonitoringStatusFromException(DbRoundtripMetric, parameters, e);
        }
    }

    private static MonitoringStatus CreateMonitoringStatusFromException(string metric, HealthCheckParameters parameters, Exception ex)
    {
        var exAsText = ex.Message;

        return CreateMonitoringStatusFromError(metric, parameters, exAsText);
    }

    private static MonitoringStatus CreateMonitoringStatusFromError(string metric, HealthCheckParameters parameters, string error)
    {
        return new MonitoringStatus
        {
            RequestUrl = parameters.RequestUrl,
            Metric = metric,
            MetricStatus = MetricStatus.Error,
            Error = error,
            Application = Application
        };
    }

    private void LogErrors(IList<MonitoringStatus> statuses)
    {
        foreach (var status in statuses)
        {
            LogErrors(status);
        }
    }

    private void LogErrors(MonitoringStatus status)
    {
        Check.ArgumentNullCheck(status, nameof(status), "LogErrors");

        switch (status.MetricStatus)
        {
            case MetricStatus.Warning:
                colibriLogger.WarnFormat("Warning on HealthCheck: {0}", StatusToString(status));
                break;
            case MetricStatus.Error:
                colibriLogger.ErrorFormat("Error on HealthCheck: {0}", StatusToString(status));
                break;
            case MetricStatus.AutoHealingSuggested:
                colibriLogger.InfoFormat("Auto healing suggested: {0}", StatusToString(status));
                break;
            case MetricStatus.None:
            case MetricStatus.Ok:
                // nothing to log
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(status.MetricStatus), status.MetricStatus, "Unknown metric status!");
        }
    }

    private static string StatusToString(MonitoringStatus status)
    {
        return $"{{Application: \"{status.Application}\", Metric: \"{status.Metric}\", RequestUrl: \"{status.RequestUrl}\", Error: \"{status.Error}\", Value: \"{status.Value}\"}}";
    }
}
