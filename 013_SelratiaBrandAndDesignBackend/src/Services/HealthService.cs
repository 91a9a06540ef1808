/*
 * Answers health-check requests by evaluating named metrics and returning one MonitoringStatus per
 * evaluated metric. Callers pass a semicolon-separated list of metric names. GetHealth looks each
 * name up in metricToFuncMap, runs the matching check and blocks on its task.
 * GetHealthWithoutPlatform evaluates only the two metrics that need no platform and turns every
 * other requested name into an error status. The checks cover liveness, assembly version, settings
 * service reachability for the current platform, database connectivity with round-trip time, and
 * the last applied and last defined migration, and each result is built by one of two factory
 * methods at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;
using Selratia.SettingsServer.Client;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Services
{
    public class HealthService
    {
        /// <summary>
        /// Stamped into the Application field of every status this service builds.
        /// </summary>
        private const string Application = "Selratia.BrandAndDesign.Backend";

        private const string BdBackendAvailableMetric = "BdBackendAvailable";
        private const string BdBackendAssemblyVersionMetric = "BdBackendAssemblyVersion";
        private const string BdPlatformSettingServiceAvailableMetric = "PlatformSettingServiceAvailable";
        private const string BdBackendDbAvailableMetric = "BdBackendDbAvailable";
        private const string BdBackendMigrationVersion = "BdBackendMigrationVersion";
        private const string BdBackendDatabaseVersion = "BdBackendDbVersion";

        private readonly IDbContextProvider<BrandAndDesignDbContext> contextProvider;
        private readonly IColibriPlatformProvider platformProvider;
        private readonly ISettingsServiceClient settingsServiceClient;

        /// <summary>
        /// The only metrics GetHealthWithoutPlatform evaluates; it also joins them into its default
        /// request when no metrics are given.
        /// </summary>
        private readonly string[] metricsWhichDontRequirePlatform =
        {
            BdBackendAvailableMetric,
            BdBackendAssemblyVersionMetric
        };

        public HealthService(IDbContextProvider<BrandAndDesignDbContext> contextProvider,
            IColibriPlatformProvider platformProvider, ISettingsServiceClient settingsServiceClient)
        {
            this.contextProvider = contextProvider;
            this.platformProvider = platformProvider;
            this.settingsServiceClient = settingsServiceClient;
        }

        /// <summary>
        /// Each entry receives the service as a parameter because an instance field initializer
        /// cannot reference this. Synchronous checks are wrapped in Task.Run so that all six
        /// entries share one async signature.
        /// </summary>
        private readonly
            Dictionary<string, Func<HealthService, string, Task<MonitoringStatus>>>
            metricToFuncMap =
                new Dictionary<string, Func<HealthService, string, Task<MonitoringStatus>>>
                {
                    {
                        BdBackendAvailableMetric,
                        async (service, s) => await Task.Run(() => service.GetBdBackendAvailableStatus(s))
                    },
                    {
                        BdBackendAssemblyVersionMetric,
                        async (service, s) => await Task.Run(() => service.GetBdAssemblyVersion(s))
                    },
                    {
                        BdPlatformSettingServiceAvailableMetric,
                        async (service, s) => await service.GetBdPlatformSettingServiceAvailable(s)
                    },
					{
				        BdBackendDbAvailableMetric,
				        async (service, s) => await service.GetBdBackendDbAvailableStatus(s)
			        },
                    {
                        BdBackendDatabaseVersion,
                        async (service, s) => await service.GetBdBackendDatabaseVersion(s)
				    },
                    {
                        BdBackendMigrationVersion,
                        async (service, s) => await Task.Run(() => service.GetBdMigrationVersion(s))
                    },
                };

        /// <summary>
        /// Unlike GetHealth, this method reports unknown names as errors rather than dropping them.
        /// Results list the platform-free metrics first, then the error statuses in request order.
        /// </summary>
        public MonitoringStatus[] GetHealthWithoutPlatform(string metrics, string requestUri)
        {
            // With no metrics given, this evaluates "BdBackendAvailable;BdBackendAssemblyVersion".
            if (string.IsNullOrEmpty(metrics))
            {
                return GetHealth(
                    metricsWhichDontRequirePlatform.Aggregate((c, n) => c + ';' + n),
                    requestUri);
            }

            var monitoringStatuses = new List<MonitoringStatus>();
            IList<string> requestedMetricsWhichRequirePlatform = new List<string>();
            IList<string> requestedMetricsWhichDontRequirePlatform = new List<string>();
            // Example: "BdBackendAvailable;BdBackendDbAvailable;Foo" evaluates the first name and
            // yields error statuses for the other two.
            foreach (var metric in metrics.Split(';'))
            {
                if (metricsWhichDontRequirePlatform.Contains(metric))
                {
                    requestedMetricsWhichDontRequirePlatform.Add(metric);
                }
                else
                {
                    requestedMetricsWhichRequirePlatform.Add(metric);
                }
            }

            if (requestedMetricsWhichDontRequirePlatform.Count > 0)
            {
                // Aggregate without a seed throws on an empty sequence, so the count check above
                // is needed before joining.
                monitoringStatuses.AddRange(GetHealth(requestedMetricsWhichDontRequirePlatform.Aggregate((c, n) => c + ';' + n),
                    requestUri));
            }

            foreach (var metric in requestedMetricsWhichRequirePlatform)
            {
                monitoringStatuses.Add(CreateErrorMonitoringStatus(
                    metric,
                    "This metric requires a platform to be evaluated",
                    requestUri));
            }

            return monitoringStatuses.ToArray();
        }

        public MonitoringStatus[] GetHealth(string metrics, string requestUri)
        {
            // A null or empty request runs all six checks.
            if (string.IsNullOrEmpty(metrics))
            {
                return metricToFuncMap.Values
                    .Select(func =>
                    {
                        // Result blocks the calling thread, so the checks run one after another.
                        return func.Invoke(this, requestUri).Result;
                    })
                    .ToArray();
            }

            return metrics
                .Split(';')
                .Select(metric =>
                {
                    // For unknown names, TryGetValue leaves result null. This includes empty
                    // segments from input such as "a;;b" or a trailing ';'.
                    metricToFuncMap.TryGetValue(metric, out var result);
                    return result;
                })
                .Select(statusFunc =>
                {
                    // OfType below filters out these nulls, so unknown names vanish silently and
                    // the array can be shorter than the request. Duplicate names are evaluated
                    // once per occurrence.
                    if (statusFunc == null)
                        return null;

                    return statusFunc.Invoke(this, requestUri).Result;
                })
                .OfType<MonitoringStatus>()
                .ToArray();
        }

        /// <summary>
        /// Always reports Ok with value true, since being able to run this code is the signal.
        /// </summary>
        private MonitoringStatus GetBdBackendAvailableStatus(string requestUri)
        {
            return CreateMonitoringStatus(BdBackendAvailableMetric, requestUri, true);
        }

		/// <summary>
		/// Value object for the database-availability metric.
		/// </summary>
		class DatabaseAvailableInfo
		{
			public bool CanConnect { get; set; }
			public long RoundTripTime { get; set; }
		}

		/// <summary>
		/// A failed connection without an exception still gives an Ok status with CanConnect false.
		/// Only exceptions become error statuses, which carry the exception message.
		/// </summary>
		private async Task<MonitoringStatus> GetBdBackendDbAvailableStatus(string requestUri)
		{
			try
			{
				var (isDbAvailable, roundTripTime) = await CheckDbAvailable();
				var databaseAvailableInfo = new DatabaseAvailableInfo()
				{
					CanConnect = isDbAvailable,
					RoundTripTime = roundTripTime
				};
				return CreateMonitoringStatus(BdBackendDbAvailableMetric, requestUri, databaseAvailableInfo);
			}
			catch (Exception e)
			{
				return CreateErrorMonitoringStatus(BdBackendDbAvailableMetric, e.Message, requestUri);
			}
		}

		private async Task<MonitoringStatus> GetBdPlatformSettingServiceAvailable(string requestUri)
        {
            var platform = platformProvider.GetPlatformId();
            // Without a platform id, the settings service is not contacted at all.
            if (string.IsNullOrEmpty(platform))
                return CreateErrorMonitoringStatus(BdPlatformSettingServiceAvailableMetric,
                    "The platformId on the settingService is set to null/empty", requestUri);

            var (isSettingServiceAvailable, error) = await CheckSettingServiceAvailable(platform);
            // The error is non-empty only when CheckSettingServiceAvailable caught an exception. A
            // plain false availability still yields an Ok status with value false.
            if (!string.IsNullOrEmpty(error))
            {
                return CreateErrorMonitoringStatus(BdPlatformSettingServiceAvailableMetric, error, requestUri);
            }

            return CreateMonitoringStatus(BdPlatformSettingServiceAvailableMetric, requestUri, isSettingServiceAvailable);
        }

        /// <summary>
        /// Reads the newest migration recorded in the database. When none has been applied, it
        /// reports Ok with an empty string, unlike GetBdMigrationVersion, which treats empty as an
        /// error.
        /// </summary>
        private async Task<MonitoringStatus> GetBdBackendDatabaseVersion(string requestUri)
        {
            try
            {
                var appliedMigrations = await this.contextProvider.GetDbContext().Database.GetAppliedMigrationsAsync();
                var lastAppliedMigration = appliedMigrations.LastOrDefault();
                return CreateMonitoringStatus(BdBackendDatabaseVersion, requestUri, lastAppliedMigration ?? "");
            }
            catch (Exception _)
            {
                return CreateErrorMonitoringStatus(BdBackendDatabaseVersion, "Exception", requestUri);
            }
        }

        /// <summary>
        /// GetMigrations lists the migrations defined in the code rather than those applied.
        /// Comparing this value with the database-version metric shows whether the database lags
        /// behind.
        /// </summary>
        private MonitoringStatus GetBdMigrationVersion(string requestUri)
        {
            try
            {
                var dbContext = contextProvider.GetDbContext();
                var versions = dbContext.Database.GetMigrations();
                var lastVersion = versions.LastOrDefault() ?? string.Empty;
                return string.IsNullOrEmpty(lastVersion)
                    ? CreateErrorMonitoringStatus(BdBackendMigrationVersion, "No version found", requestUri)
                    : CreateMonitoringStatus(BdBackendMigrationVersion, requestUri, lastVersion);
            }
            catch (Exception _)
            {
                return CreateErrorMonitoringStatus(BdBackendMigrationVersion, "Exception", requestUri);
            }
        }

        private MonitoringStatus GetBdAssemblyVersion(string requestUri)
        {
            try
            {
                // Reads the version of the assembly that contains this class, not the entry
                // assembly.
                var assemblyVersion = GetType().Assembly.GetVersionWithPreleaseLabel();
                return string.IsNullOrEmpty(assemblyVersion)
                    ? CreateErrorMonitoringStatus(BdBackendAssemblyVersionMetric, "Could not load assembly version",
                        requestUri)
                    : CreateMonitoringStatus(BdBackendAssemblyVersionMetric, requestUri, assemblyVersion);
            }
            catch (Exception _)
            {
                return CreateErrorMonitoringStatus(BdBackendAssemblyVersionMetric, "Exception", requestUri);
            }
        }

        /// <summary>
        /// The stopwatch covers only CanConnectAsync, not obtaining the context. Time is reported
        /// in whole milliseconds.
        /// </summary>
        private async Task<(bool, long)> CheckDbAvailable()
        {
            var dbContext = contextProvider.GetDbContext();
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var result = await dbContext.Database.CanConnectAsync();
            stopwatch.Stop();
            return (result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The service counts as available only when the authorized-connection check is true and a
        /// non-null settings result comes back. An empty error string tells the caller that no
        /// exception occurred.
        /// </summary>
        private async Task<(bool, string)> CheckSettingServiceAvailable(string platform)
        {
            try
            {
                var serviceAvailable = await settingsServiceClient.HasAuthorizedConnection();
                // forceLoad is passed as true on every health call.
                var settingsRequest = await settingsServiceClient.GetSettings(platformId: platform, forceLoad: true);
                var settingsAvailable = settingsRequest != null;
                return (
                    serviceAvailable && settingsAvailable,
                    "");
            }
            catch (Exception exception)
            {
                return (false, exception.Message);
            }
        }

        /// <summary>
        /// Ok status with an empty Error; value can be any object, such as a bool, a string or
        /// DatabaseAvailableInfo.
        /// </summary>
        private MonitoringStatus CreateMonitoringStatus(string metric, string requestUri, object value)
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
        /// Error status with a null Value and the given message.
        /// </summary>
        private MonitoringStatus CreateErrorMonitoringStatus(string metric, string error, string requestUri)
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
    }
}
