using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tuples;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds JobLimit records: copies of existing limits, limits for all measurements or a
    /// group, limits for one target measurement, and limits from templates or classical limits.
    /// </summary>
    public interface IJobLimitFactory : IEntityFactoryBase<JobLimit>
    {
        /// <summary>
        /// Copies each given limit into a new record.
        /// </summary>
        List<JobLimit> Create(IReadOnlyCollection<JobLimit> jobLimits);

        /// <summary>
        /// Copies one limit into a new record.
        /// </summary>
        JobLimit Create(JobLimit jobLimit);

        /// <summary>
        /// Copies a limit as a target limit bound to the given target measurement.
        /// </summary>
        JobLimit CreateTargetLimit(AbstractJobLimit abstractJobLimit, Guid targetMeasurementOid);

        /// <summary>
        /// A limit that applies to all measurements or to one group.
        /// </summary>
        JobLimit CreateAllOrGroupLimit(
            LimitIdentifier limitIdentifier,
            int? sortOrder,
            double upperLimitValue,
            int aboveUpperLimitIndex,
            int belowUpperLimitIndex,
            double aboveUpperLimitScoringParameter,
            double belowUpperLimitScoringParameter,
            bool active,
            bool isAbsolute,
            CustomAttribute? customAttribute,
            JobLimitExtension? jobLimitExtension,
            JobLimitGroupType groupType,
            List<JobLimitValue> additionalLimitValues);

        /// <summary>
        /// A limit that applies to one target measurement.
        /// </summary>
        JobLimit CreateTargetLimit(
            LimitIdentifier limitIdentifier,
            int? sortOrder,
            double upperLimitValue,
            int aboveUpperLimitIndex,
            int belowUpperLimitIndex,
            double aboveUpperLimitScoringParameter,
            double belowUpperLimitScoringParameter,
            bool active,
            bool isAbsolute,
            CustomAttribute? customAttribute,
            JobLimitExtension? jobLimitExtension,
            Guid? targetMeasurementOid,
            List<JobLimitValue> additionalLimitValues);

        /// <summary>
        /// An all-or-group limit with the template's defaults; null when the template has none for
        /// the limit.
        /// </summary>
        JobLimit? CreateAllOrGroupLimitDefaultFromTemplate(
            LimitIdentifier limitIdentifier,
            int? sortOrder,
            JobLimitTemplate jobLimitTemplate,
            JobLimitGroupType groupType);

        /// <summary>
        /// A target limit with the template's defaults; null when the template has none for the
        /// limit.
        /// </summary>
        JobLimit? CreateTargetLimitFromTemplate(
            LimitIdentifier limitIdentifier,
            int? sortOrder,
            JobLimitTemplate jobLimitTemplate,
            Guid targetMeasurementOid);

        /// <summary>
        /// Converts a classical limit into job limits, one per breakdown level.
        /// </summary>
        List<JobLimitBreakdownLevelTuple> CreateFromClassicalLimit(CQLimit classicalLimit, JobLimitTemplate jobLimitTemplate);
    }
}
