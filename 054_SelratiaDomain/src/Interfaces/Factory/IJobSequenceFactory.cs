/*
 * Declares how JobSequence entities are built for a JobTypeEnum and sequence metadata, from
 * existing sequences, job measurements, CQ samples or synthetic IColorCoordLabCh colors. It also
 * declares carrying metadata and a recipe over into a new sequence, and cloning a sequence under
 * another condition. It extends IEntityFactoryBase<JobSequence>, so implementers supply the base
 * factory members too.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Sample;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceFactory : IEntityFactoryBase<JobSequence>
    {
        /// <summary>
        /// Returns one list for the given jobSequences under a single condition, with allConditions
        /// passed alongside.
        /// </summary>
        List<JobSequence> CreateSequences(JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData, IList<JobSequence> jobSequences, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);
        JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData, AbstractJobSequence abstractJobSequence,
            JobCondition condition, IReadOnlyCollection<JobCondition> allConditions, MeasurementClassification? newClassification);

        /// <summary>
        /// jobStatusType defaults to JobStatusTypeEnum.Undefined when omitted.
        /// </summary>
        JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
            IList<JobMeasurement> jobMeasurements, IFactsCondition condition, JobStatusTypeEnum jobStatusType = JobStatusTypeEnum.Undefined);
        JobSequence CreateSequence(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
            IList<CQSample> samples, JobCondition condition);


        /// <summary>
        /// The two CreateArtificial overloads differ only in taking one color or a list of colors;
        /// thicknessInMm may be null but has no default.
        /// </summary>
        JobSequence CreateArtificial(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
            IColorCoordLabCh sampleColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition,
            double? thicknessInMm);
        JobSequence CreateArtificial(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData,
            IList<IColorCoordLabCh> sampleColors, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition,
            double? thicknessInMm);

        void CopyMetaDataFromTarget(JobTarget jobTarget, JobSequence jobSequence);
        /// <summary>
        /// Unlike CopyMetaDataFromTarget, this takes the job type and the previous sequence as well
        /// as the target and the new sequence.
        /// </summary>
        void CopyRecipeFromPreviousSequenceOrTarget(JobType jobType, JobTarget target, JobSequence previousSequence, JobSequence newSequence);

        /// <summary>
        /// Takes the same arguments as the CreateSequence overload that copies an
        /// AbstractJobSequence, minus the job type and metadata.
        /// </summary>
        JobSequence Clone(AbstractJobSequence abstractJobSequence, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions, MeasurementClassification? newClassification);
    }
}
