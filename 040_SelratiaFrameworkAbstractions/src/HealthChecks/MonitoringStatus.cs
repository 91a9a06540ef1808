/*
 * Groups one metric result: application and request URL strings, MetricStatus flags, metric name,
 * an untyped value and error text.
 */
namespace Selratia.Framework.Abstractions.HealthChecks
{
    public class MonitoringStatus
    {
        public string Application { get; set; }
        public string RequestUrl { get; set; }
        public MetricStatus MetricStatus { get; set; }
        public string Metric { get; set; }
        public object Value { get; set; }
        public string Error { get; set; }
    }
}
