/*
 * Builds and fills abstract job sequences. It copies measurements from an existing sequence and
 * creates artificial measurements from target colours. It assigns missing measurement IDs, adds
 * the measurements in ID order, and chooses or checks sequence metadata against the job type. It
 * can also copy metadata from a JobTarget onto a JobSequence. All work is delegated to the
 * injected factories, logger, claims provider and serialization service, and no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class
        AbstractJobSequenceFactory : IAbstractJobSequenceFactory
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory;
        private readonly IJobSequenceMetaDataFactory jobSequenceMetaDataFactory;
        private readonly IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory;
        private readonly IJobSequenceMetaDataSingleMultiFactory jobSequenceMetaDataSingleMultiFactory;
        private readonly IJobSequenceMetaDataIndustrialFactory jobSequenceMetaDataIndustrialFactory;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly ISerializationService serializationService;

        public AbstractJobSequenceFactory(
            IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory,
            IJobMeasurementFactory jobMeasurementFactory,
            IJobSequenceMetaDataFactory jobSequenceMetaDataFactory,
            IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory,
            IJobSequenceMetaDataSingleMultiFactory jobSequenceMetaDataSingleMultiFactory,
            IColibriLoggerSingleton logger,
            IJobSequenceMetaDataIndustrialFactory jobSequenceMetaDataIndustrialFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
            ISerializationService serializationService)
        {
            this.jobSequenceMetaDataPrintFactory = jobSequenceMetaDataPrintFactory;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.jobSequenceMetaDataFactory = jobSequenceMetaDataFactory;
            this.jobMeasurementMetaDataFactory = jobMeasurementMetaDataFactory;
            this.jobSequenceMetaDataSingleMultiFactory = jobSequenceMetaDataSingleMultiFactory;
            this.logger = logger;
            this.jobSequenceMetaDataIndustrialFactory = jobSequenceMetaDataIndustrialFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.serializationService = serializationService;
        }

        /// <summary>
        /// Returns one new measurement per source measurement, in the source's order, each built by
        /// jobMeasurementFactory with the given condition and optional new classification. The
        /// sequence's Measurements must not be null, because the foreach would throw.
        /// </summary>
        public List<JobMeasurement> CopyJobMeasurements(AbstractJobSequence abstractJobSequence,
            JobCondition condition, IReadOnlyCollection<JobCondition> allConditions,
            MeasurementClassification? newClassification)
        {
            var newMeasurements = new List<JobMeasurement>();
            foreach (var measurement in abstractJobSequence.Measurements!)
                newMeasurements.Add(jobMeasurementFactory.Create(measurement, condition, allConditions,
                    newClassification));

            return newMeasurements;
        }

        /// <summary>
        /// Copies the classification and the metadata from source to destination. The user fields
        /// come from the current claims principal, not from source. The metadata passed on is a
        /// DeepClone made with serializationService rather than the source instance itself.
        /// </summary>
        public void SetData(AbstractJobSequence source,
            AbstractJobSequence destination)
        {
            destination.Classification = source.Classification;
            var claimsPrincipal = colibriClaimsPrincipalProvider.ClaimsPrincipal;
            destination.ColibriUser = claimsPrincipal.UserId();
            destination.ColibriUserOid = claimsPrincipal.UserOid();
            destination.SetJobSequenceMetaData(
                source.JobSequenceMetaData!.DeepClone<JobSequenceMetaData>(serializationService));
        }

        /// <summary>
        /// Convenience overload that wraps a single target colour in a one-element array and uses
        /// the list version.
        /// </summary>
        internal IList<JobMeasurement> CreateArtificial(IColorCoordLabCh targetColor,
            ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, double? thicknessInMm)
        {
            return CreateArtificial(new[] { targetColor }, spectrumFormat, colorCondition, thicknessInMm);
        }

        /// <summary>
        /// Produces one artificial single measurement per target colour, in list order, so an empty
        /// list yields an empty result. colorCondition is cast to IFactsCondition for its specular
        /// type, so an evaluation that does not implement that interface raises
        /// InvalidCastException.
        /// </summary>
        public IList<JobMeasurement> CreateArtificial(IList<IColorCoordLabCh> targetColors,
            ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, double? thicknessInMm)
        {
            var measurements = new List<JobMeasurement>();

            foreach (var targetColor in targetColors)
            {
                var jobMeasurement = jobMeasurementFactory.CreateArtificialWithSingleMeasurement(targetColor,
                    ((IFactsCondition)colorCondition).SpecularType(), spectrumFormat, colorCondition, thicknessInMm,
                    null, null, null, null, null, null);

                measurements.Add(jobMeasurement);
            }

            return measurements;
        }

        /// <summary>
        /// Adds the measurements to the sequence and then sets its metadata. Non-Standard
        /// measurements with a negative Id first get fresh IDs, and duplicates among them are
        /// rejected. When metaData is null, default metadata for the job type is created. Otherwise
        /// the given metadata is checked against the job type and replaced if it does not fit.
        /// </summary>
        public void SetMeasurementsAndMetaData(AbstractJobSequence abstractJobSequence,
            IList<JobMeasurement> jobMeasurements, JobTypeEnum jobTypeEnum,
            IFactsCondition colorCondition,
            AbstractJobSequenceMetaData? metaData)
        {
            var usedIds = new HashSet<int>();
            if (jobMeasurements.Any())
            {
                // The maximum is taken over all measurements, Standard ones included, so new IDs
                // stay clear of every existing one. For example, non-Standard IDs 3, -1, 5 and -1
                // give nextHighestId 6, and the two -1 entries become 6 and 7.
                var nextHighestId = jobMeasurements.Max(j => j.Id) + 1;
                // Standard measurements are neither renumbered nor included in the duplicate
                // check.
                foreach (var jobMeasurement in jobMeasurements.Where(i =>
                             i.Classification != MeasurementClassification.Standard))
                {
                    if (jobMeasurement.Id < 0)
                    {
                        var nextId = nextHighestId++;
                        logger.DebugFormat(
                            "JobMeasurement ID of '{0}' was not set ({1}). We set it to '{2}'.",
                            jobMeasurement.Oid, jobMeasurement.Id, nextId);
                        jobMeasurement.Id = nextId;
                    }

                    // The check runs after reassignment, so two measurements given the same
                    // non-negative Id by the caller are still caught.
                    if (usedIds.Contains(jobMeasurement.Id))
                        throw new InvalidOperationException(
                            $"Duplicate IDs detected for JobMeasurements! Cannot insert value {jobMeasurement.Id} from {jobMeasurement.Name}.");

                    usedIds.Add(jobMeasurement.Id);
                }

                // Measurements are added in ascending Id order. The Undefined check comes after
                // AddMeasurement, so an offending measurement has already been added to the
                // sequence when the exception is thrown.
                foreach (var jobMeasurement in jobMeasurements.OrderBy(i => i.Id))
                {
                    abstractJobSequence.AddMeasurement(jobMeasurement, colorCondition);
                    if (jobMeasurement.Classification == MeasurementClassification.Undefined)
                        throw new InvalidMeasurementTypeException(
                            "Measurement classification must not be 'Undefined'");
                }
            }

            // With no metadata supplied, a fresh default object is created for the job-type group,
            // and each result is wrapped through jobSequenceMetaDataFactory.Create.
            if (metaData == null) // Means that nothing was copied
                switch (jobTypeEnum)
                {
                    case JobTypeEnum.ArtificialSingleMultiColor:
                    case JobTypeEnum.SingleMultiColor:
                        abstractJobSequence.SetJobSequenceMetaData(
                            jobSequenceMetaDataFactory.Create(jobSequenceMetaDataSingleMultiFactory
                                .CreateMetaData()));
                        break;
                    case JobTypeEnum.Industrial:
                    case JobTypeEnum.Spectral:
                        abstractJobSequence.SetJobSequenceMetaData(
                            jobSequenceMetaDataFactory.Create(jobSequenceMetaDataIndustrialFactory
                                .CreateMetaData()));
                        break;
                    case JobTypeEnum.ArtificialCmyk:
                    case JobTypeEnum.Cmyk:
                        abstractJobSequence.SetJobSequenceMetaData(jobSequenceMetaDataFactory.Create(
                            jobSequenceMetaDataPrintFactory.CreateEmpty()));
                        break;
                    // Undefined and JobTypeCount are not real job types and are rejected here, as
                    // is any value outside the enum.
                    case JobTypeEnum.Undefined:
                        throw new UndefinedJobTypeException();
                    case JobTypeEnum.JobTypeCount:
                        throw new NotImplementedException();
                    default:
                        throw new ArgumentOutOfRangeException(nameof(jobTypeEnum), jobTypeEnum,
                            "Unknown job-type.");
                }
            else
            {
                // The job-type enum is converted with JobType.FromEnumOrDefault. The check may
                // replace metaData through the ref parameter before it is wrapped and set.
                ValidateMetaDataAndJobTypeCombination(ref metaData, JobType.FromEnumOrDefault(jobTypeEnum));
                abstractJobSequence.SetJobSequenceMetaData(jobSequenceMetaDataFactory.Create(metaData));
            }
        }

        /// <summary>
        /// Keeps metaData when its runtime type matches the job type's group. Otherwise it is
        /// replaced with a new default of the matching type, for example print metadata passed for
        /// a single/multi-colour job becomes new single/multi metadata. The checks run in order
        /// single/multi-colour, industrial, then CMYK, so the first group the job type belongs to
        /// wins.
        /// </summary>
        private void ValidateMetaDataAndJobTypeCombination(ref AbstractJobSequenceMetaData metaData,
            JobType jobType)
        {
            if (jobType.IsSingleMultiColor())
            {
                if (metaData is JobSequenceMetaDataSingleMulti)
                    return;
                metaData = jobSequenceMetaDataSingleMultiFactory.CreateMetaData();
                return;
            }

            if (jobType.IsIndustrial())
            {
                if (metaData is JobSequenceMetaDataIndustrial)
                    return;
                metaData = jobSequenceMetaDataIndustrialFactory.CreateMetaData();
                return;
            }

            if (jobType.IsCmyk())
            {
                if (metaData is JobSequenceMetaDataPrint)
                    return;
                metaData = jobSequenceMetaDataPrintFactory.CreateEmpty();
                return;
            }

            // A job type that belongs to none of the three groups has no metadata type to fall
            // back on.
            throw new UndefinedJobTypeException();
        }

        /// <summary>
        /// A null target only logs a warning and returns, leaving the sequence unchanged, while a
        /// null sequence throws, but only when a target is present. Sequence metadata is replaced
        /// only when the target holds AbstractJobSequenceMetaData.
        /// </summary>
        public void CopyMetaDataFromTarget(JobTarget? jobTarget, JobSequence jobSequence)
        {
            if (jobTarget == null)
            {
                logger.Warn("No Target/MetaData - cannot copy meta data to JobSequence.");
                return;
            }

            if (jobSequence == null) throw new ArgumentNullException(nameof(jobSequence));
            var jobTargetMetaData = jobTarget.GetMetaDataAs<AbstractJobSequenceMetaData>();
            if (jobTargetMetaData != null)
                jobSequence.SetJobSequenceMetaData(jobSequenceMetaDataFactory.Create(jobTargetMetaData));

            // Each sequence measurement is matched to the first target measurement with the same
            // Id. Measurements without a match, or whose match carries no suitable metadata, keep
            // their current metadata.
            foreach (var jobMeasurement in jobSequence.Measurements)
            {
                var targetJobMeasurementMetaData = jobTarget!.Measurements.FirstOrDefault(m => m.Id == jobMeasurement.Id)
                    ?.GetMetaDataAs<AbstractJobMeasurementMetaData>();
                if (targetJobMeasurementMetaData != null)
                    jobMeasurement.SetJobMeasurementMetaData(
                        jobMeasurementMetaDataFactory.Create(targetJobMeasurementMetaData));
            }
        }
    }
}
