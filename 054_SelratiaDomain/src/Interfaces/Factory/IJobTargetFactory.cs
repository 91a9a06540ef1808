/*
 * Declares how a JobTarget is assembled for a JobTypeEnum and sequence metadata, from CQ results,
 * job measurements, CQ samples, generic ModelBase elements, an existing target or synthetic
 * colors. Several overloads also take a JobLimitTemplate plus one condition and the full condition
 * set, while the measurement overload takes an IFactsCondition instead. A separate method builds a
 * target from a ColorQuality and its measurements.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Sample;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobTargetFactory : IEntityFactoryBase<JobTarget>
    {
        JobTarget CreateTarget(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData, IList<CQResult> results, JobLimitTemplate jobLimitTemplate, JobCondition colorCondition, IReadOnlyCollection<JobCondition> allConditions);

        JobTarget CreateTarget(JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData, IList<JobMeasurement> jobMeasurements, IFactsCondition condition);

        JobTarget CreateTarget(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData, IList<CQSample> samples, JobLimitTemplate jobLimitTemplate, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);

        /// <summary>
        /// Takes a concrete List rather than an IList, and its single condition is named as the
        /// template default.
        /// </summary>
        JobTarget CreateTarget(JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData, List<ModelBase> elements, JobLimitTemplate jobLimitTemplate, JobCondition templateDefaultCondition, IReadOnlyCollection<JobCondition> allConditions);

        /// <summary>
        /// Takes an existing JobTarget with a condition and the full set, but no metadata or limit
        /// template.
        /// </summary>
        JobTarget CreateTarget(JobTypeEnum jobTypeEnum, JobTarget target, JobCondition colorCondition, IReadOnlyCollection<JobCondition> allConditions);

        /// <summary>
        /// As with the sequence factory, the artificial overloads differ only in one color versus a
        /// list, and thicknessInMm may be null.
        /// </summary>
        JobTarget CreateArtificial(IColorCoordLabCh targetColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData, double? thicknessInMm);
        JobTarget CreateArtificial(IList<IColorCoordLabCh> targetColors, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData, double? thicknessInMm);

        /// <summary>
        /// The only creator here that takes no JobTypeEnum or metadata and works from a
        /// ColorQuality instead.
        /// </summary>
        JobTarget CreateFromColorQualityAndMeasurements(ColorQuality colorQuality, List<JobMeasurement> targetMeasurements);
    }
}
