using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Domain.Models.JobAggregate.History
{
    /// <summary>
    /// Defines the <see cref="JobToleranceIlluminantLimitHistory" />
    /// </summary>
    public class JobToleranceIlluminantLimitHistory
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// IlluminantObserver
        /// </summary>
        public IlluminantObserverEnum IlluminantObserver { get; set; }

        /// <summary>
        /// LimitConfigurations
        /// </summary>
        public List<JobToleranceIlluminantLimitConfigurationHistory> LimitConfigurations { get; set; } = new List<JobToleranceIlluminantLimitConfigurationHistory>();
    }
}
