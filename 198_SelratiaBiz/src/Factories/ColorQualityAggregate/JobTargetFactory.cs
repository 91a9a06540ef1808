/*
 * Builds JobTarget entities from several kinds of input: classic CQ results, an existing target to
 * copy, a mixed list of model elements, CQ samples, or artificial target colors. Each public path
 * first turns its input into a list of JobMeasurement, mostly through the measurement factory or
 * the sequence factory, and then hands it to the overload taking an IList<JobMeasurement>. That
 * overload creates the entity, stamps the current user's id and oid, attaches measurements,
 * metadata and condition, and marks every measurement as Target. Before that step,
 * CreateFromColorQualityAndMeasurements re-lays print patch positions and the row count.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using System.Security.Claims;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    /// <inheritdoc cref="IJobTargetFactory"/>
    public class JobTargetFactory : EntityFactoryBase<JobTarget>, IJobTargetFactory
    {
        private readonly IAbstractJobSequenceFactory abstractJobSequenceFactory;
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly ISumLimitsFactory sumLimitsFactory;

        /// <inheritdoc/>
        public JobTargetFactory(
            IAbstractJobSequenceFactory abstractJobSequenceFactory,
            IJobMeasurementFactory jobMeasurementFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
            ISumLimitsFactory sumLimitsFactory)
        {
            this.abstractJobSequenceFactory = abstractJobSequenceFactory;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.sumLimitsFactory = sumLimitsFactory;
        }

        /// <summary>
        /// Each result can yield several measurements. They are concatenated in result order, so
        /// the target keeps the order of the results list.
        /// </summary>
        public JobTarget CreateTarget(
            JobTypeEnum jobTypeEnum,
            AbstractJobSequenceMetaData metaData,
            IList<CQResult> results,
            JobLimitTemplate jobLimitTemplate,
            JobCondition condition,
            IReadOnlyCollection<JobCondition> allConditions)
        {
            var jobMeasurements = new List<JobMeasurement>();
            foreach (var result in results)
            {
                jobMeasurements.AddRange(jobMeasurementFactory.CreateFromClassicResultWithLimits(result, jobLimitTemplate, condition, jobTypeEnum, allConditions));
            }

            return CreateTarget(jobTypeEnum, metaData, jobMeasurements, condition);
        }

        /// <summary>
        /// Copies an existing target under a new color condition. Measurements are copied by the
        /// sequence factory, and images are deep-cloned rather than shared with the source.
        /// </summary>
        public JobTarget CreateTarget(JobTypeEnum jobTypeEnum, JobTarget target, JobCondition colorCondition, IReadOnlyCollection<JobCondition> allConditions)
        {
            ArgumentNullException.ThrowIfNull(colorCondition);

            var jobMeasurements = abstractJobSequenceFactory.CopyJobMeasurements(target, colorCondition, allConditions, null);
            var jobTarget = CreateTarget(jobTypeEnum, target.GetMetaDataAs<AbstractJobSequenceMetaData>(), jobMeasurements, colorCondition);
            jobTarget.AddImages(target.Images?.Select(i => i.DeepClone<JobTargetImage>()).ToArray());
            // Runs only after measurements and images are attached to the new target.
            abstractJobSequenceFactory.SetData(target, jobTarget);
            return jobTarget;
        }

        /// <summary>
        /// Every other CreateTarget and CreateArtificial overload ends here.
        /// </summary>
        public JobTarget CreateTarget(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData? metaData, IList<JobMeasurement> jobMeasurements, IFactsCondition? colorCondition)
        {
            var target = Create(); // target is Plate and Target
            ClaimsPrincipal ?user = colibriClaimsPrincipalProvider.ClaimsPrincipal;
            target.ColibriUser = user.UserId();
            target.ColibriUserOid = user.UserOid();

            abstractJobSequenceFactory.SetMeasurementsAndMetaData(target, jobMeasurements, jobTypeEnum, colorCondition, metaData);
            // This runs after the measurements are attached, so every measurement in the list is
            // classified as Target, whatever the producing factory set.
            foreach (var jobMeasurement in jobMeasurements)
            {
                jobMeasurement.Classification = MeasurementClassification.Target;
            }

            return target;
        }

        /// <summary>
        /// Elements are handled by type in a fixed order: direct measurements, then recipes, then
        /// samples, then patch charts. That order fixes the measurement order in the target, and
        /// elements of any other type are ignored.
        /// </summary>
        public JobTarget CreateTarget(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData metaData, List<ModelBase> elements, JobLimitTemplate jobLimitTemplate, JobCondition templateDefaultCondition, IReadOnlyCollection<JobCondition> allConditions)
        {
            NullCheck(elements, nameof(elements));
            NullCheck(templateDefaultCondition, nameof(templateDefaultCondition));

            var jobMeasurements = new List<JobMeasurement>();
            foreach (var directJobMeasurement in elements.Where(e => e is JobMeasurement).IgnoringCast<JobMeasurement>())
            {
                // The caller's element instance itself is changed and added, not a copy.
                directJobMeasurement.Id = -1;// Insert
                jobMeasurements.Add(directJobMeasurement);
            }
            foreach (Recipe? recipe in elements.Where(e => e is Recipe).IgnoringCast<Recipe>())
            {
                // Each recipe contributes the measurements built from its last sequence result,
                // converted to a CQ result with the sum-limits factory.
                jobMeasurements.AddRange(jobMeasurementFactory.CreateFromClassicResultWithLimits(recipe.LastSequenceResult.ToCQResult(sumLimitsFactory), jobLimitTemplate, templateDefaultCondition, jobTypeEnum, allConditions));
            }

            {
                // Plain samples and the samples of every measurement history model are pooled into
                // one list so that a single counter numbers them all.
                var measurementSample = elements.Where(e => e is AbstractSample).IgnoringCast<AbstractSample>().ToList();
                foreach (var measurement in elements.Where(static e => e is MeasurementHistoryModel))
                {
                    measurementSample.AddRange((measurement as MeasurementHistoryModel)!.Samples!);
                }

                var measurementCqSample = measurementSample.Select(static s => s.ToCQAbstractSample()).ToList();

                // The counter is pre-incremented, so the first number handed out is 1. For
                // example, three generated measurements would receive 1, 2 and 3 if the factory
                // calls the delegate once per measurement.
                var counter = 0;
                var jobMeasurementsFromSamples = jobMeasurementFactory.CreateFromClassicStandardWithLimits(measurementCqSample, jobLimitTemplate, templateDefaultCondition, jobTypeEnum, allConditions, () => ++counter);
                jobMeasurements.AddRange(jobMeasurementsFromSamples);
            }

            foreach (var patchesChart in elements.Where(e => e is PatchesChart).IgnoringCast<PatchesChart>())
            {
                var cqSamples = patchesChart.Patches.Select(p => p.LazySample.Entity).IgnoringCast<AbstractSample>().Select(static s => s.ToCQAbstractSample()).ToList();
                // Patch-chart measurements are built without the limit template or the condition
                // list, unlike the other element kinds.
                var patchChartMeasurements = jobMeasurementFactory.CreateFromClassicSample(cqSamples, templateDefaultCondition, jobTypeEnum);
                jobMeasurements.AddRange(patchChartMeasurements);
            }

            return CreateTarget(jobTypeEnum, metaData, jobMeasurements, templateDefaultCondition);
        }

        public JobTarget CreateTarget(JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData? metaData, IList<CQSample> samples, JobLimitTemplate jobLimitTemplate, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions)
        {
            var jobMeasurements = new List<JobMeasurement>();
            // The counter starts at -1 and is incremented before it is returned, so numbering
            // starts at 0. Because one counter is shared across all samples, numbering continues
            // from one sample to the next instead of restarting.
            int counter = -1;

            foreach (var sample in samples)
            {
                var measurements = jobMeasurementFactory.CreateFromClassicStandardWithLimits(sample, jobLimitTemplate, condition, jobTypeEnum, allConditions, () =>
                {
                    counter++;
                    return counter;
                }, null);
                jobMeasurements.AddRange(measurements);
            }

            return CreateTarget(jobTypeEnum, metaData, jobMeasurements, condition);
        }

        public JobTarget CreateArtificial(IColorCoordLabCh targetColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData? metaData, double? thicknessInMm)
        => CreateArtificial([targetColor], spectrumFormat, colorCondition, jobTypeEnum, metaData, thicknessInMm);


        public JobTarget CreateArtificial(IList<IColorCoordLabCh> targetColors, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum, AbstractJobSequenceMetaData? metaData, double? thicknessInMm)
        {
            IList<JobMeasurement> jobMeasurements = abstractJobSequenceFactory.CreateArtificial(targetColors, spectrumFormat, colorCondition, thicknessInMm);

            return CreateTarget(jobTypeEnum, metaData, jobMeasurements, colorCondition);
        }

        public JobTarget CreateFromColorQualityAndMeasurements(ColorQuality colorQuality, List<JobMeasurement> targetMeasurements)
        {
            // Without an existing target the metadata is null, so no repositioning happens and the
            // new target gets null metadata.
            var abstractJobSequenceMetaData = colorQuality.Target?.GetMetaDataAs<AbstractJobSequenceMetaData>();
            CorrectPatchesChartPositions(abstractJobSequenceMetaData, targetMeasurements);

            return CreateTarget(colorQuality.JobTypeEnum, abstractJobSequenceMetaData, targetMeasurements, colorQuality.DefaultCondition);
        }

        private static void CorrectPatchesChartPositions(AbstractJobSequenceMetaData? abstractJobSequenceMetaData, List<JobMeasurement> targetMeasurements)
        {
            // Only print-sequence metadata is repositioned; any other metadata type leaves the
            // measurements untouched.
            if(abstractJobSequenceMetaData is JobSequenceMetaDataPrint metaData)
            {
                // An empty list returns before any position or row count is touched.
                if(targetMeasurements.Count == 0)
                {
                    return;
                }

                // Row width is the highest XCoord plus one. For example, XCoords 0 to 4 give 5.
                // Measurements without print metadata are skipped by Max, and if none have it the
                // result falls back to -1 + 1 = 0.
                var maxXCoord = ((targetMeasurements.Select(i => i.GetMetaDataAs<JobMeasurementMetaDataPrint>()?.XCoord).Max() ?? -1) + 1);
                if(maxXCoord == 0)
                {
                    // With no usable X positions, all measurements are laid out across one row.
                    maxXCoord = targetMeasurements.Count;
                }
                // If the highest YCoord is 0 or absent, everything sits on one row, and the width
                // is widened to the full count. For example, six measurements on row 0 with
                // XCoords 0 to 2 get width 6, not 3.
                if((targetMeasurements.Select(i => i.GetMetaDataAs<JobMeasurementMetaDataPrint>()?.YCoord).Max() ?? 0) + 1 == 1)
                {
                    maxXCoord = targetMeasurements.Count;
                }

                var positioner = new ColorQualityPrintPatchChartPositioner(maxXCoord);

                // Items are fed to the positioner in list order, and the coordinates it returns
                // overwrite the stored ones.
                foreach (var jobMeasurement in targetMeasurements)
                {
                    var jobMeasurementMetaDataPrint = jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataPrint>();
                    if (jobMeasurementMetaDataPrint != null) // On fail the positions is handled on DisplayService
                    {
                        var result = positioner.AddItem(new ColorQualityPrintChartPosition(jobMeasurementMetaDataPrint.XCoord, jobMeasurementMetaDataPrint.YCoord));
                        jobMeasurementMetaDataPrint.XCoord = result.XCoord;
                        jobMeasurementMetaDataPrint.YCoord = result.YCoord;
                    }
                }
                // The row count is recomputed from the repositioned YCoords. For example, a
                // highest YCoord of 2 gives 3 rows, and when no measurement has print metadata the
                // count is 1.
                var rowsCount = (targetMeasurements.Select(i => i.GetMetaDataAs<JobMeasurementMetaDataPrint>()?.YCoord).Max() ?? 0) + 1;
                metaData.NumberOfRows = rowsCount;
            }
        }
    }
}
