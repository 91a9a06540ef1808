using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using ObriLin.Core.Health;

namespace Selratia.Services.Legacy.HealthCheck
{
    public class HealthServiceColibriMain : IHealthService
    {
        private readonly IPowerBiService powerBiService;
        private readonly IColibriStatusPoco colibriStatus;
        private readonly IColibriLoggerSingleton colibriLogger;
        private readonly IHealthServiceColibriConcerns healthServiceColibriConcerns;
        private readonly IProductInfoHelper productInfoHelper;
        private readonly IReportServiceCheck reportServiceCheck;

        internal const string Application = "Colibri.Startup.Main.Online";

        private const string AssemblyVersionMetric = "AssemblyVersion";
        private const string Is64BitProcessMetric = "Is64BitProcess";
        private const string DbCorrectVersionMetric = "DbCorrectVersion";
        private const string DbAvailableMetric = "DbAvailable";
        private const string DbRoundtripMetric = "DbRoundtrip";
        private const string MemoryLeakExceptionObserved = "MemoryLeakException";
        private const string UnusableStateExceptionObserved = "UnusableStateException";
        private const string RamphastosApiDotCharRoute = "RamphastosApiDotCharRoute";
        private const string PowerBiAvailableMetric = "PowerBiAvailable";
		private const string DevExpressReportMetric = "DevExpressReport";

		private readonly Dictionary<string, Func<HealthServiceColibriMain, IHealthServiceColibriConcerns, HealthCheckParameters, Task<MonitoringStatus>>> mainMetrics =
            new() {
                {AssemblyVersionMetric, (service, _, parameters) => service.AssemblyVersionCheckAsync(parameters)},
                {Is64BitProcessMetric, (_, _, parameters) => X64ProcessCheckAsync(parameters)},
                {
                    DbCorrectVersionMetric, (service, _, parameters) =>
                        service.DbCorrectVersionCheckAsync(parameters)
                },
                {DbAvailableMetric, (service, _, parameters) => service.DbAvailableCheckAsync(parameters)},
                {DbRoundtripMetric, (service, _, parameters) => service.DbRoundtripCheckAsync(parameters)},
                {MemoryLeakExceptionObserved, (service, _, parameters) => service.MemoryLeakCheck(parameters)},
                {UnusableStateExceptionObserved, (service, _, parameters) => service.UnusableStateExceptionCheck(parameters)},
                {RamphastosApiDotCharRoute, (service, _, parameters) => service.RamphastosApiDotCharRouteCheckAsync(parameters)},
                {PowerBiAvailableMetric, (service, _, parameters) => service.PowerBiAvailableMetricCheckAsync(parameters)},
                {DevExpressReportMetric, (service, _, parameters) => service.DevExpressReportMetricCheckAsync(parameters)},

                //Concerns
                {
                    "ColorHubBackendAssemblyVersion", (_, concernService, cs) =>
                        concernService.GetColorHubBackendAssemblyVersionAsync(cs)
                },
                {
                    "ColorHubBackendVersion", (_, concernService, parameters) =>
                        concernService.GetColorHubBackendDbVersionAsync(parameters)
                },
                {
                    "ColorHubFrontendVersion", (_, concernService, parameters) =>
                        concernService.GetColorHubFrontendVersionAsync(parameters)
                },
                {
                    "ColorHubFrontendBackendCompatible", (_, concernService, parameters) =>
                        concernService.GetColorHubBackendFrontendCompatibleAsync(parameters)
                },
                {
                    "ColorHubAndColibriCompatible", (_, concernService, parameters) =>
                        concernService.GetColorHubAndColibriCompatibleAsync(parameters)
                },
                {
                    "BdBackendAssemblyVersion", (_, concernService, parameters) =>
                        concernService.GetBdBackendAssemblyVersionAsync(parameters)
                },
                {
                    "BdBackendDbVersion", (_, concernService, parameters) =>
                        concernService.GetBdBackendDbVersionAsync(parameters)
                },
                {
                    "BdFrontendVersion", (_, concernService, parameters) =>
                        concernService.GetBdFrontendVersionAsync(parameters)
                },
                {
                    "BdFrontendBackendCompatible", (_, concernService, parameters) =>
                        concernService.GetBdBackendFrontendCompatibleAsync(parameters)
                },
                {
                    "BdAndColibriCompatible", (_, concernService, parameters) =>
                        concernService.GetBdAndColibriCompatibleAsync(parameters)
                },
                {
                    "PAFrontendVersion", (_, concernService, parameters) =>
                        concernService.GetProduceProductionAssessmentFrontendVersionAsync(parameters)
                },
                {
                    "EvalFrontendVersion", (_, concernService, parameters) =>
                        concernService.GetEvaluationFrontendVersionAsync(parameters)
                },
                {
                    "EvalBackendAssemblyVersion", (_, concernService, parameters) =>
                        concernService.GetEvaluationBackendAssemblyVersionAsync(parameters)
                },
                {
                    "EvalBackendAndColibriCompatible", (_, concernService, parameters) =>
                        concernService.GetEvaluationBackendAndColibriCompatibleAsync(parameters)
                },
                {
                    "SettingsServerAvailable", (_, concernService, parameters) =>
                        concernService.GetSettingsServerAvailableAsync(parameters)
                },
                {
                    "SettingsServerAccessAuthorized", (_, concernService, parameters) =>
                        concernService.GetSettingsServerAccessAuthorizedAsync(parameters)
                },
                {
                    "SpectroServerAvailable", (_, concernService, parameters) =>
                        concernService.GetSpectroServerAvailableAsync(parameters)
                },
                {
                    "SpectroServerAccessAuthorized", (_, concernService, parameters) =>
                        concernService.GetSpectroServerAccessAuthorizedAsync(parameters)
                },
                {
                    "PlatformServiceBackendAssemblyVersion", (_, concernService, parameters) =>
                        concernService.GetPlatformServiceBackendAssemblyVersionAsync(parameters)
                },
                {
                    "PlatformServiceBackendCompatible", (_, concernService, parameters) =>
                        concernService.GetPlatformServiceBackendCompatibleAsync(parameters)
                },
                {
                    "PlatformServiceBackendAvailable",
                    (_, concernService, parameters) =>
                        concernService.GetPlatformServiceBackendAvailableAsync(parameters)
                },
                {
                    "PlatformServiceBackendAccessAuthorized", (_, concernService, parameters) =>
                        concernService.GetPlatformServiceBackendAccessAuthorizedAsync(parameters)
                },
            };

        public HealthServiceColibriMain(IPowerBiService powerBiService, IColibriStatusPoco colibriStatus, IColibriLoggerSingleton colibriLogger,
            IHealthServiceColibriConcerns healthServiceColibriConcerns, IProductInfoHelper productInfoHelper, IReportServiceCheck reportServiceCheck)
        {
            this.powerBiService = powerBiService;
            this.colibriStatus = colibriStatus;
            this.colibriLogger = colibriLogger;
            this.healthServiceColibriConcerns =
                healthServiceColibriConcerns;
            this.productInfoHelper = productInfoHelper;
            this.reportServiceCheck = reportServiceCheck;
        }

        public async Task<IList<MonitoringStatus?>> CheckAllAsync(HealthCheckParameters parameters)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(CheckAllAsync));

            var tasks = new List<Task<MonitoringStatus?>>();

            foreach (var (_, value) in mainMetrics)
            {
                tasks.Add(value(this, healthServiceColibriConcerns, parameters));
            }
            var result = (await Task.WhenAll(tasks)).ToList();

            LogErrors(result);

            return result;
        }

        public async Task<MonitoringStatus?> CheckAsync(string metric, HealthCheckParameters parameters)
        {
            Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(CheckAsync));

            MonitoringStatus? result;
            if (!mainMetrics.TryGetValue(metric, out var func) || func == null)
            {
                result = new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Application = Application,
                    Error = "Can't find specified metric",
                    Metric = metric,
                    MetricStatus = MetricStatus.Error
                };
            }
            else
            {
                result = await func(this, healthServiceColibriConcerns, parameters).ConfigureAwait(false);
            }

            LogErrors(result);
            return result;
        }

        public async Task<MonitoringStatus?> DbCorrectVersionCheckAsync(HealthCheckParameters parameters,
            CancellationToken cancellationToken = default)
        {
            try
            {
                await colibriStatus.AssureInitializationAsync(cancellationToken);

                var dboSchemaVersionInfo = colibriStatus.DbVersion;
                var dboVersionInfoAsString = dboSchemaVersionInfo.ToString();

                if (dboSchemaVersionInfo == DatabaseVersionConstants.CurrentAppVersionInfo)
                {
                    return new MonitoringStatus
                    {
                        RequestUrl = parameters.RequestUrl,
                        Metric = DbCorrectVersionMetric,
                        Value = dboVersionInfoAsString,
                        MetricStatus = MetricStatus.Ok,
                        Application = Application
                    };
                }

                return CreateMonitoringStatusFromError(DbCorrectVersionMetric, parameters, dboVersionInfoAsString);
            }
            catch (Exception e)
            {
                return CreateMonitoringStatusFromException(DbCorrectVersionMetric, parameters, e);
            }
        }

        public async Task<MonitoringStatus?> DbAvailableCheckAsync(HealthCheckParameters parameters, CancellationToken cancellationToken = default)
        {
            try
            {
                var result = await colibriStatus.AssureInitializationAsync(cancellationToken);

                return new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = DbAvailableMetric,
                    MetricStatus = result ? MetricStatus.Ok : MetricStatus.Error,
                    Application = Application
                };
            }
            catch (Exception e)
            {
                return CreateMonitoringStatusFromException(DbAvailableMetric, parameters, e);
            }
        }

        public async Task<MonitoringStatus?> DbRoundtripCheckAsync(HealthCheckParameters parameters, CancellationToken cancellationToken = default)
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

        public Task<MonitoringStatus?> MemoryLeakCheck(HealthCheckParameters parameters)
        {
            return RamphastosExceptionReportCheck<OutOfMemoryException>(MemoryLeakExceptionObserved, parameters);
        }

        public Task<MonitoringStatus?> UnusableStateExceptionCheck(HealthCheckParameters parameters)
        {
            return RamphastosExceptionReportCheck<UnusableStateException>(UnusableStateExceptionObserved, parameters);
        }

        private Task<MonitoringStatus?> RamphastosExceptionReportCheck<TException>(string metric, HealthCheckParameters parameters) where TException : Exception
        {
            try
            {
                if (!HealthStatusReport.HasObserved<TException>())
                {
                    return Task.FromResult<MonitoringStatus?>(new MonitoringStatus
                    {
                        RequestUrl = parameters.RequestUrl,
                        Metric = metric,
                        MetricStatus = MetricStatus.Ok,
                        Application = Application,
                    });
                }

                return Task.FromResult<MonitoringStatus?>(new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = metric,
                    MetricStatus = MetricStatus.Error | MetricStatus.AutoHealingSuggested,
                    Error = typeof(TException).Name + " has been observed. For more information please refer to log file.",
                    Application = Application,
                });
            }
            catch (Exception e)
            {
                return Task.FromResult<MonitoringStatus?>(CreateMonitoringStatusFromException(metric, parameters, e));
            }
        }

        private async Task<MonitoringStatus?> RamphastosApiDotCharRouteCheckAsync(HealthCheckParameters parameters)
        {
            MonitoringStatus result = new() { Application = "ObriLin", Metric = RamphastosApiDotCharRoute };
            if (parameters.PlatformUrl == null)
            {
                result.MetricStatus = MetricStatus.Ok;
                result.Error = "parameters or PlatformUrl was null.";
                return result;
            }

            try
            {
                //https://github.com/dotnet/aspnetcore/issues/165#issuecomment-307328296
                var requestUrl = parameters.PlatformUrl + "/ramphastos/Health/dotchar/string.with.dot";
                result.RequestUrl = requestUrl;

                try
                {
                    var platformUri = new Uri(requestUrl);
                    var cookieContainer = new CookieContainer();
                    using var handler = new HttpClientHandler();
                    handler.CookieContainer = cookieContainer;
                    using var client = new HttpClient(handler);
                    client.BaseAddress = platformUri;
                    client.AddDefaultUserAgentHeaders(productInfoHelper);
                    if (parameters.AzureSessionAffinityCookie != null)
                    {
                        cookieContainer.Add(platformUri,
                            new Cookie("ARRAffinity", parameters.AzureSessionAffinityCookie));
                    }

                    var response = await client.GetAsync(requestUrl);
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        result.MetricStatus = MetricStatus.AutoHealingSuggested;
                        result.Error =
                            "WebApi routes with dot characters (like e.g. '/ramphastos/Health/dotchar/string.with.dot') not working. File serving api will not work.";
                    }
                    else
                    {
                        result.MetricStatus = MetricStatus.Ok;
                    }
                }
                catch (Exception e)
                {
                    result.MetricStatus = MetricStatus.Ok;
                    result.Error = e.Message;
                }

                return result;
            }
            catch (Exception e)
            {
                return CreateMonitoringStatusFromException(RamphastosApiDotCharRoute, parameters, e);
            }
        }

        public async Task<MonitoringStatus?> PowerBiAvailableMetricCheckAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            try
            {
                var (ok, message) = await powerBiService.IsReportAvailableAsync(ct).ConfigureAwait(false);

                return new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = PowerBiAvailableMetric,
                    MetricStatus = ok ? MetricStatus.Ok : MetricStatus.Error,
                    Value = message,
                    Application = Application
                };
            }
            catch (MissingPowerBiConfigurationException)
            {
                return new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = PowerBiAvailableMetric,
                    MetricStatus = MetricStatus.Ok,
                    Value = "PowerBI is not configured.",
                    Application = Application
                };
            }
            catch (InvalidPowerBiConfigurationException)
            {
                return new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = PowerBiAvailableMetric,
                    MetricStatus = MetricStatus.Error,
                    Value = "PowerBI configuration is invalid.",
                    Application = Application
                };
            }
            catch (Exception e)
            {
                return CreateMonitoringStatusFromException(PowerBiAvailableMetric, parameters, e);
            }
        }

        public Task<MonitoringStatus?> DevExpressReportMetricCheckAsync(HealthCheckParameters parameters, CancellationToken ct = default)
        {
            try
            {
                var ok = reportServiceCheck.CanCreateReport();

                return Task.FromResult<MonitoringStatus?>(new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = DevExpressReportMetric,
                    MetricStatus = ok ? MetricStatus.Ok : MetricStatus.Error,
                    Value = ok.ToString(),
                    Application = Application
                });
            }
            catch (Exception e)
            {
                return Task.FromResult<MonitoringStatus?>(CreateMonitoringStatusFromException(DevExpressReportMetric, parameters, e));
            }
        }

        public static Task<MonitoringStatus?> X64ProcessCheckAsync(HealthCheckParameters parameters)
        {
            try
            {
                var is64BitProcess = Environment.Is64BitProcess;

                return Task.FromResult<MonitoringStatus?>(new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = Is64BitProcessMetric,
                    MetricStatus = is64BitProcess ? MetricStatus.Ok : MetricStatus.Error,
                    Value = is64BitProcess.ToString(),
                    Application = Application
                });
            }
            catch (Exception e)
            {
                return Task.FromResult<MonitoringStatus?>(CreateMonitoringStatusFromException(Is64BitProcessMetric, parameters, e));
            }
        }

        public Task<MonitoringStatus?> AssemblyVersionCheckAsync(HealthCheckParameters parameters)
        {
            try
            {
                var assemblyVersion = GetType().Assembly.GetVersionWithPreleaseLabel();

                return Task.FromResult<MonitoringStatus?>(new MonitoringStatus
                {
                    RequestUrl = parameters.RequestUrl,
                    Metric = AssemblyVersionMetric,
                    MetricStatus = (assemblyVersion is not null) ? MetricStatus.Ok : MetricStatus.Error,
                    Value = assemblyVersion,
                    Application = Application
                });
            }
            catch (Exception e)
            {
                return Task.FromResult<MonitoringStatus?>(CreateMonitoringStatusFromException(AssemblyVersionMetric, parameters, e));
            }
        }

        internal static MonitoringStatus CreateMonitoringStatusFromException(
            string metric, HealthCheckParameters parameters, Exception ex)
        {
            var errorMessage = ex.Message;
            return CreateMonitoringStatusFromError(metric, parameters, errorMessage);
        }

        private static MonitoringStatus CreateMonitoringStatusFromError(
            string metric, HealthCheckParameters parameters, string? error)
        {
            return new MonitoringStatus
            {
                RequestUrl = parameters.RequestUrl,
                Metric = metric,
                MetricStatus = MetricStatus.Error,
                Error = error,
                Application = Application,
            };
        }

        private void LogErrors(IList<MonitoringStatus?>? statuses)
        {
            foreach (var status in statuses)
            {
                LogErrors(status);
            }
        }

        private void LogErrors(MonitoringStatus status)
        {
            if (status == null)
            {
                colibriLogger.Error("MonitoringStatus was null");
                return;
            }

            switch (status.MetricStatus)
            {
                case MetricStatus.Warning:
                    colibriLogger.WarnFormat("Warning on HealthCheck: {0}", StatusToString(status));
                    return;
                case MetricStatus.Error:
                case MetricStatus.Error | MetricStatus.AutoHealingSuggested:
                    colibriLogger.ErrorFormat("Error on HealthCheck: {0}", StatusToString(status));
                    return;
                case MetricStatus.AutoHealingSuggested:
                    colibriLogger.InfoFormat("Auto healing suggested: {0}", StatusToString(status));
                    return;
                case MetricStatus.None:
                case MetricStatus.Ok:
					return;
                default:
                    throw new HealthCheckException("The metric status is not defined. Error was not logged.",
                        new InvalidEnumArgumentException(
                            nameof(status.MetricStatus), (int) status.MetricStatus,
                            status.MetricStatus.GetType()));
            }
        }

        private static string? StatusToString(MonitoringStatus status)
        {
            return $"{{Application: \"{status.Application}\", Metric: \"{status.Metric}\", RequestUrl: \"{status.RequestUrl}\", Error: \"{status.Error}\", Value: \"{status.Value}\"}}";
        }
    }
}
