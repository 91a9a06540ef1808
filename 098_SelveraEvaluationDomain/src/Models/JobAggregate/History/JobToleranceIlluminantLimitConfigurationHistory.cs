namespace Selvera.Evaluation.Domain.Models.JobAggregate.History
{
    /// <summary>
    /// Defines the <see cref="JobToleranceIlluminantLimitConfigurationHistory" />
    /// </summary>
    public class JobToleranceIlluminantLimitConfigurationHistory
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// LimitAttributeType
        /// </summary>
        public Guid LimitAttributeType { get; set; }

        /// <summary>
        /// ParentLimitAttributeType
        /// </summary>
        public Guid ParentLimitAttributeType { get; set; }

        /// <summary>
        /// KeyAttributeForJobResult
        /// </summary>
        public bool KeyAttributeForJobResult { get; set; }

        /// <summary>
        /// ManualEditedInnerLimitValues
        /// </summary>
        public bool ManualEditedInnerLimitValues { get; set; }

        /// <summary>
        /// InnerLimitPercentOfLimit
        /// </summary>
        public int? InnerLimitPercentOfLimit { get; set; }

        /// <summary>
        /// LimitValue
        /// </summary>
        public double? LimitValue { get; set; }

        /// <summary>
        /// LowerOuter
        /// </summary>
        public double? LowerOuter { get; set; }

        /// <summary>
        /// LowerInner
        /// </summary>
        public double? LowerInner { get; set; }

        /// <summary>
        /// UpperInner
        /// </summary>
        public double UpperInner { get; set; }

        /// <summary>
        /// UpperOuter
        /// </summary>
        public double UpperOuter { get; set; }

        /// <summary>
        /// Parameters
        /// </summary>
        public Dictionary<string, double>? Parameters { get; set; }
    }
}
