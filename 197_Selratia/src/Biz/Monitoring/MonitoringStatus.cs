namespace Selratia.Biz.Monitoring
{
    /// <summary>
    /// Monitoring Status of a backend service.
    /// </summary>
    public class MonitoringStatus
    {
        /// <summary>
        /// Gets of sets the application.
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// Gets or sets the metric status.
        /// </summary>
        public MetricStatus MetricStatus { get; set; }

        /// <summary>
        /// Gets or sets the metric.
        /// </summary>
        public string Metric { get; set; }

        /// <summary>
        /// Gets or sets the metric value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        public string Error { get; set; }
    }
}
