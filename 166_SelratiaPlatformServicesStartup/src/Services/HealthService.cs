/*
 * Builds MonitoringStatus entries for metrics named in a semicolon-separated list. Each name maps
 * to a function in a lookup table; GetHealth runs the requested ones, or all of them for an empty
 * list, and leaves out unknown names. GetHealthWithoutPlatform routes platform-free metrics
 * through GetHealth and turns every other requested name into an error entry. The single defined
 * metric reports this assembly's version.
 */
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.Extensions;

namespace Selratia.PlatformServices.Startup.Services
{
    /// <summary>
    /// Health service to expose performance counters.
    /// </summary>
    public class HealthService
    {
        //---------------------------------------------------------------------
        #region fields

        const string Application="Colibri.PlatformServices.Startup";
        const string PlatformServiceAssemblyVersionMetric="PlatformServiceBackendAssemblyVersion";
        /// <summary>
        /// Names answerable without a platform, matched against requests exactly and
        /// case-sensitively.
        /// </summary>
        readonly string[] metricsWhichDontRequirePlatform=[PlatformServiceAssemblyVersionMetric];
        /// <summary>
        /// Each function gets the service and the request URI; lookups by key are case-sensitive.
        /// </summary>
        readonly Dictionary<string,Func<HealthService,string,Task<MonitoringStatus>>> metricToFuncMap=new()
        {
            {PlatformServiceAssemblyVersionMetric,async(service,s) => await Task.Run(() => service.PlatformServiceAssemblyVersion(s))},
        };
        #endregion

        /// <summary>
        /// Retrieves health performance counters without requiring a platform.
        /// </summary>
        /// <param name="metrics"></param>
        /// <param name="requestUri"></param>
        /// <returns></returns>
        public MonitoringStatus[] GetHealthWithoutPlatform(string metrics,string requestUri)
        {
            // An empty request becomes all platform-free names joined by semicolons, which here is
            // just the version metric.
            if(string.IsNullOrEmpty(metrics))
                  return GetHealth(metricsWhichDontRequirePlatform.Aggregate((c,n) => c+";"+n),requestUri);

            List<MonitoringStatus> r=[];
            IList<string> requiresPlatform=new List<string>();
            IList<string> doesntReqirePlatform=new List<string>();
            // Example: "PlatformServiceBackendAssemblyVersion;Cpu" yields the version entry, then
            // an error entry for Cpu; an empty segment from a trailing semicolon also lands in the
            // platform list.
            foreach (var s in metrics.Split(';'))
            {
                if(metricsWhichDontRequirePlatform.Contains(s))
                    doesntReqirePlatform.Add(s);
                else
                    requiresPlatform.Add(s);
            }
            // The count check matters: Aggregate throws on an empty sequence, and an empty string
            // would make GetHealth return every metric.
            if(doesntReqirePlatform.Count>0)
                r.AddRange(GetHealth(doesntReqirePlatform.Aggregate((c,n) => c+";"+n),requestUri));
            foreach (var s in requiresPlatform)
                r.Add(CreateErrorMonitoringStatus(s,"This metric requires a platform to be evaluated",requestUri));
            return r.ToArray();
        }

        /// <summary>
        /// Retrieves health performance counters.
        /// </summary>
        /// <param name="metrics"></param>
        /// <param name="requestUri"></param>
        /// <returns></returns>
        public MonitoringStatus[] GetHealth(string metrics,string requestUri)
        {
            if(string.IsNullOrEmpty(metrics))
                return metricToFuncMap.Values.Select(func => func(this,requestUri).Result).ToArray();
            // Unknown names give null, which OfType drops, so they are omitted rather than
            // reported.
            return metrics.Split(';').Select(metric =>
            {
                metricToFuncMap.TryGetValue(metric,out var statusFunc);
                return statusFunc?.Invoke(this,requestUri).Result;
            })
            .OfType<MonitoringStatus>()
            .ToArray();
        }

        /// <summary>
        /// Returns assembly version of current performance counter service.
        /// </summary>
        /// <returns></returns>
        MonitoringStatus PlatformServiceAssemblyVersion(string requestUri)
        {
            try
            {
                // A null or empty version and any exception both become error entries instead of
                // propagating.
                string? version=GetType().Assembly.GetVersionWithPreleaseLabel();
                if(string.IsNullOrEmpty(version))
                    return CreateErrorMonitoringStatus(PlatformServiceAssemblyVersionMetric,"Could not load assembly version",requestUri);
                return CreateMonitoringStatus(PlatformServiceAssemblyVersionMetric,requestUri,version);
            }
            catch(Exception)
            {
                return CreateErrorMonitoringStatus(PlatformServiceAssemblyVersionMetric,"Exception",requestUri);
            }
        }

        /// <summary>
        /// Successful entries mark the metric reachable with an empty error text; error entries
        /// below use UnknownMetric and a null value.
        /// </summary>
        static MonitoringStatus CreateMonitoringStatus(string metric,string requestUri,object value) => new()
        {
            Application=Application,
            Metric=metric,
            MetricStatus=MetricStatus.IsReachable,
            Error=string.Empty,
            RequestUrl=requestUri,
            Value=value
        };

        static MonitoringStatus CreateErrorMonitoringStatus(string metric,string error,string requestUri) =>
            new()
            {
            Application=Application,
            Metric=metric,
            MetricStatus=MetricStatus.UnknownMetric,
            Error=error,
            RequestUrl=requestUri,
            Value=null
            };
    }
}
